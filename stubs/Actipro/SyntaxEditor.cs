// Stand-in for Actipro SyntaxEditor: only the members this project's code uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ActiproSoftware.SyntaxEditor
{
    public enum OutliningMode { Automatic }
    public enum SyntaxEditorSplitType { None }

    // A language: its key and keywords. The editor shows the keywords in blue.
    public class SyntaxLanguage
    {
        internal static readonly SyntaxLanguage PlainText = new SyntaxLanguage("PlainText", new string[0], false);

        internal SyntaxLanguage(string key, IEnumerable<string> keywords, bool caseSensitive)
        {
            Key = key;
            Keywords = new HashSet<string>(keywords, caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
        }

        internal string Key { get; private set; }
        internal HashSet<string> Keywords { get; private set; }
        public override string ToString() { return Key; }
    }

    public class OutliningManager
    {
        /// <summary>
        /// Mode is only stored; this stub does no outlining.
        /// </summary>
        public OutliningMode Mode { get; set; }
    }

    public class DocumentLine
    {
        readonly Document document;
        readonly int index;
        Color backColor;

        internal DocumentLine(Document document, int index) { this.document = document; this.index = index; }

        public Color BackColor
        {
            get { return backColor; }
            set
            {
                backColor = value;
                if (document.Editor != null) document.Editor.ColorLine(index, value);
            }
        }
    }

    public class DocumentLineCollection
    {
        readonly Document document;

        internal DocumentLineCollection(Document document) { this.document = document; }

        public DocumentLine this[int index]
        {
            get
            {
                int count = document.Editor == null ? 1 : Math.Max(1, document.Editor.Box.Lines.Length);
                if (index < 0 || index >= count) throw new ArgumentOutOfRangeException("index");
                // A new line object is made on each access, so a BackColor set through one reads
                // back as the default through the next; the colour is painted once onto whatever
                // text is on that line at the time.
                return new DocumentLine(document, index);
            }
        }
    }

    public class Document
    {
        SyntaxLanguage language = SyntaxLanguage.PlainText;
        internal SyntaxEditor Editor;

        public Document() { Lines = new DocumentLineCollection(this); }

        public DocumentLineCollection Lines { get; private set; }
        public OutliningManager Outlining { get; } = new OutliningManager();

        public SyntaxLanguage Language
        {
            get { return language; }
            set
            {
                language = value ?? SyntaxLanguage.PlainText;
                if (Editor != null) Editor.Highlight();
            }
        }

        public void ResetLanguage() { Language = SyntaxLanguage.PlainText; }
    }

    public class Selection
    {
        readonly RichTextBox box;
        internal Selection(RichTextBox box) { this.box = box; }
        public void SelectAll() { box.SelectAll(); }
    }

    public class EditorView
    {
        readonly RichTextBox box;

        internal EditorView(RichTextBox box)
        {
            this.box = box;
            Selection = new Selection(box);
        }

        public Selection Selection { get; private set; }
        public void CopyToClipboard() { box.Copy(); }
        // Plain text, as a code editor pastes: the RTF that the box copies gains a line break under Mono.
        public void PasteFromClipboard() { box.Paste(DataFormats.GetFormat(DataFormats.UnicodeText)); }
    }

    // A RichTextBox showing the Document's text, with its language's keywords highlighted when
    // the text or the language is set.
    public class SyntaxEditor : Control
    {
        internal readonly RichTextBox Box = new RichTextBox
        {
            Dock = DockStyle.Fill,
            WordWrap = false,
            DetectUrls = false,
            HideSelection = false,
            AcceptsTab = false,
            Font = new Font(FontFamily.GenericMonospace, 9f)
        };
        Document document;

        public SyntaxEditor()
        {
            SetStyle(ControlStyles.Selectable, false);
            Controls.Add(Box);
            Box.TextChanged += (s, e) => OnTextChanged(e);
            SelectedView = new EditorView(Box);
            Document = new Document();
        }

        public EditorView SelectedView { get; private set; }
        /// <summary>
        /// These four settings are only stored: this stub draws no bracket highlights, line-number
        /// margin or split view, and UnicodeEnabled changes nothing.
        /// </summary>
        public bool BracketHighlightingVisible { get; set; }
        public bool LineNumberMarginVisible { get; set; }
        public bool UnicodeEnabled { get; set; }
        public SyntaxEditorSplitType SplitType { get; set; }
        public bool AcceptsTab { get { return Box.AcceptsTab; } set { Box.AcceptsTab = value; } }
        public new bool Focus() { return Box.Focus(); }

        public Document Document
        {
            get { return document; }
            set
            {
                if (document != null) document.Editor = null;
                document = value ?? new Document();
                document.Editor = this;
                Highlight();
            }
        }

        public override string Text
        {
            get { return Box.Text; }
            set { Box.Text = value; Highlight(); }
        }

        internal void Highlight()
        {
            int start = Box.SelectionStart, length = Box.SelectionLength;
            Box.SelectAll();
            Box.SelectionColor = Box.ForeColor;
            // Only whole \w+ words found in the language's keyword set are coloured; comments,
            // strings and numbers keep the default colour, unlike an Actipro dynamic language,
            // which colours text by its lexical states and patterns.
            foreach (Match word in Regex.Matches(Box.Text, @"\w+"))
            {
                if (!document.Language.Keywords.Contains(word.Value)) continue;
                Box.Select(word.Index, word.Length);
                Box.SelectionColor = Color.Blue;
            }
            Box.Select(start, length);
        }

        internal void ColorLine(int index, Color color)
        {
            int start = Box.SelectionStart, length = Box.SelectionLength;
            int first = Box.GetFirstCharIndexFromLine(index);
            if (first >= 0)
            {
                Box.Select(first, index < Box.Lines.Length ? Box.Lines[index].Length : 0);
                Box.SelectionBackColor = color;
            }
            Box.Select(start, length);
        }
    }
}
