/*
 * Describes one page of a properties control: a caption, a hosting Control, an image index and a
 * Disabled flag.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public class PropertiesControlPage
	{
		private string		m_caption;
		private	System.Windows.Forms.Control		m_container;
		private int			m_imageindex;
		private bool		m_disabled;
		
		/// <summary>
		/// Chains to the full constructor with image index 0.
		/// </summary>
		public PropertiesControlPage(string Caption, System.Windows.Forms.Control Container)
			: this(Caption, Container, 0)
		{
		}

		public PropertiesControlPage(string Caption, System.Windows.Forms.Control Container, int ImageIndex)
		{
			m_caption = Caption;
			m_container = Container;
			m_imageindex = ImageIndex;
		}

		/// <summary>
		/// Caption and Imageindex are fixed at construction, while Container and Disabled can
		/// change later; Disabled starts false.
		/// </summary>
		public string Caption
		{
			get 
			{ 
				return m_caption; 
			}
		}

		public System.Windows.Forms.Control Container
		{
			get 
			{ 
				return m_container; 
			}
			set 
			{ 
				m_container = value; 
			}
		}
		
		public int Imageindex
		{
			get 
			{ 
				return m_imageindex; 
			}
		}

		public bool Disabled
		{
			get
			{
				return m_disabled;
			}
			set
			{
				m_disabled = value;
			}
		}
	}
}
