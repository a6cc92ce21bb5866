using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	/// <summary>
	/// Drives the dialogs as a user would: reaches their controls and handlers, pumps the message
	/// loop and answers the modal windows they open.
	/// </summary>
	public static class Ui
	{
		public const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>A field of an object (a control of a form, a PL object), found up its class chain.</summary>
		public static T Get<T>(object owner, string name)
		{
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					return (T)f.GetValue(owner);
				}
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		/// <summary>Runs a method of an object, e.g. a click handler, with EventArgs.Empty when no arguments are given.</summary>
		public static object Call(object owner, string method, params object[] args)
		{
			if (args.Length == 0)
			{
				args = new object[] { owner, EventArgs.Empty };
			}
			for (Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
				{
					if (m.Name == method && m.GetParameters().Length == args.Length)
					{
						try
						{
							return m.Invoke(owner, args);
						}
						catch (TargetInvocationException e)
						{
							throw e.InnerException;
						}
					}
				}
			}
			throw new MissingMethodException(owner.GetType().Name, method);
		}

		/// <summary>Presses a key on a control as the message loop delivers it (its parents preview it).</summary>
		public static void Press(Control control, Keys key)
		{
			Send(control, 0x100, (IntPtr)key, IntPtr.Zero);
			Send(control, 0x101, (IntPtr)key, IntPtr.Zero);
		}

		/// <summary>Clicks a point of a control with the left button, as the message loop delivers it.</summary>
		public static void Click(Control control, int x, int y)
		{
			Send(control, 0x201, (IntPtr)1, (IntPtr)((y << 16) | x));
			Send(control, 0x202, IntPtr.Zero, (IntPtr)((y << 16) | x));
		}

		/// <summary>Types over the text of a control's text box, a key at a time.</summary>
		public static void Type(Control control, string text)
		{
			TextBox box = control as TextBox ?? control.Controls.OfType<TextBox>().Single();
			box.Focus();
			box.SelectAll();
			foreach (char c in text)
			{
				Send(box, 0x102, (IntPtr)c, IntPtr.Zero);
			}
		}

		/// <summary>Hands a window message to a control's WndProc.</summary>
		private static void Send(Control control, int msg, IntPtr wParam, IntPtr lParam)
		{
			Call(control, "WndProc", Message.Create(control.Handle, msg, wParam, lParam));
		}

		/// <summary>Processes window messages for a while.</summary>
		public static void Pump(int milliseconds = 50)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			do
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(5);
			} while (DateTime.Now < end);
		}

		/// <summary>Pumps until the condition holds; fails after the timeout.</summary>
		public static void WaitFor(Func<bool> condition, int milliseconds = 10000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out waiting");
				Pump(20);
			}
		}
	}

	/// <summary>
	/// Holds each worker thread that opens the connection, as a slow server would, until Release. A
	/// worker held here, outside any server call, ends when Stop aborts it and it is released.
	/// </summary>
	public class HeldOpening
	{
		public readonly System.Threading.ManualResetEvent Reached = new System.Threading.ManualResetEvent(false);
		private readonly System.Threading.ManualResetEvent m_gate = new System.Threading.ManualResetEvent(false);
		private readonly SqlConnection m_con;
		private readonly int m_ui = System.Threading.Thread.CurrentThread.ManagedThreadId;

		public HeldOpening(SqlConnection con)
		{
			m_con = con;
			m_con.StateChange += Hold;
		}

		private void Hold(object sender, StateChangeEventArgs e)
		{
			if (System.Threading.Thread.CurrentThread.ManagedThreadId != m_ui)
			{
				Reached.Set();
				m_gate.WaitOne();
			}
		}

		public void Release()
		{
			m_con.StateChange -= Hold;
			m_gate.Set();
		}
	}

	/// <summary>
	/// While it lives, answers each modal window that opens (a message box, a nested dialog): the
	/// handler gets the window and closes it; the default answers are given in turn. It records the
	/// caption and text of each.
	/// </summary>
	public class Modals : IDisposable
	{
		public readonly List<string> Texts = new List<string>();
		private readonly Timer m_timer = new Timer();
		private readonly HashSet<Form> m_seen = new HashSet<Form>();
		private readonly Queue<DialogResult> m_answers;
		private readonly Action<Form> m_handler;

		public Modals(params DialogResult[] answers) : this(null, answers)
		{
		}

		public Modals(Action<Form> handler, params DialogResult[] answers)
		{
			m_handler = handler;
			m_answers = new Queue<DialogResult>(answers);
			foreach (Form f in Application.OpenForms)
			{
				m_seen.Add(f);
			}
			m_timer.Interval = 50;
			m_timer.Tick += Tick;
			m_timer.Start();
		}

		/// <summary>All recorded texts, one per line.</summary>
		public string All
		{
			get { return string.Join("\n", Texts); }
		}

		private void Tick(object sender, EventArgs e)
		{
			foreach (Form f in new List<Form>(EnumerateForms()))
			{
				if (m_seen.Contains(f) || !f.Visible || !f.Modal)
				{
					continue;
				}
				m_seen.Add(f);
				Texts.Add(f.Text + ": " + Describe(f));
				if (m_handler != null)
				{
					m_handler(f);
				}
				else
				{
					f.DialogResult = m_answers.Count > 0 ? m_answers.Dequeue() : DialogResult.Cancel;
				}
			}
		}

		private static IEnumerable<Form> EnumerateForms()
		{
			foreach (Form f in Application.OpenForms)
			{
				yield return f;
			}
		}

		/// <summary>The message of a message box (Mono keeps it in a field), or the texts of a form's labels.</summary>
		private static string Describe(Form f)
		{
			FieldInfo text = f.GetType().GetField("msgbox_text", Ui.All);
			if (text != null)
			{
				return (string)text.GetValue(f);
			}
			List<string> parts = new List<string>();
			Collect(f, parts);
			return string.Join(" | ", parts);
		}

		private static void Collect(Control c, List<string> parts)
		{
			foreach (Control child in c.Controls)
			{
				if ((child is Label || child is TextBoxBase) && child.Text.Length > 0)
				{
					parts.Add(child.Text);
				}
				Collect(child, parts);
			}
		}

		public void Dispose()
		{
			m_timer.Stop();
			m_timer.Dispose();
		}
	}
}
