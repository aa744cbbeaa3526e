/*
 * Holds the application's root record and converts it to and from the XML of a .dg2 file.
 * Serialize walks the record tree depth first, writing each record as an element, its non-empty
 * fields as attributes and its children in order. The caller feeds DeSerialize one reader node at
 * a time, and it rebuilds the tree with a stack of open records. The first element must be the
 * root and resets it; each later element is added under the record on top of the stack. The
 * remaining classes give typed access to the fields and child records that the export reads.
 */
using System.Collections.Generic;
using System.Xml;

namespace Ixrivo.Lorrara.Csr.CsrObjects
{
    /// <summary>
    /// The incoming application ("входящий"): the root record of every form, saved as a .dg2 file.
    /// In the file each record is an element named after it, its fields are attributes and its child
    /// records are child elements, in the order they were added.
    /// </summary>
    public class CSRObjectGVxod : CsrRecord
    {
        /// <summary>Element name of the root in a .dg2 file.</summary>
        public const string RootName = "GVxod";

        /// <summary>
        /// Records whose start tag has been read but not their end tag; the top one is the parent
        /// of the next element. For &lt;GVxod&gt;&lt;UL OGRN="1"/&gt;&lt;/GVxod&gt; it holds GVxod
        /// while UL is added, and is empty again after the end tag.
        /// </summary>
        private readonly Stack<CsrRecord> readStack = new Stack<CsrRecord>();
        /// <summary>
        /// Set by the first root element, so any later element at root level is refused.
        /// </summary>
        private bool rootRead;

        public CSRObjectGVxod()
        {
            RecordName = RootName;
        }

        /// <summary>Opened in PPDGR (true) rather than the full registry client.</summary>
        public bool PrzPPDGR { get; set; }

        public CsrInt IdVidReg { get { return Int("IdVidReg"); } }
        public CsrInt VidReestr { get { return Int("VidReestr"); } }
        public CsrInt NewForm { get { return Int("NewForm"); } }
        public CsrDate DtVx { get { return Date("DtVx"); } }
        public CsrString EMail { get { return Str("EMail"); } }

        public CsrRecordList<CSRObjectUL> UL { get { return List<CSRObjectUL>("UL"); } }
        public CsrRecordList<CSRObjectIP> IP { get { return List<CSRObjectIP>("IP"); } }

        /// <summary>
        /// The writer is neither flushed nor closed here; the caller owns it.
        /// </summary>
        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartDocument();
            Write(writer, this);
            writer.WriteEndDocument();
        }

        static void Write(XmlWriter writer, CsrRecord r)
        {
            writer.WriteStartElement(r.RecordName);
            // Empty fields leave no attribute, so an empty field and an absent one produce the
            // same file.
            foreach (var f in r.Fields)
                if (f.Value != "") writer.WriteAttributeString(f.Key, f.Value);
            foreach (var c in r.Children)
                Write(writer, c);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Takes the node the reader stands on. Returns false for a node that does not belong to a
        /// .dg2 file (another root element, text inside a record, a second root).
        /// </summary>
        public bool DeSerialize(XmlReader reader)
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    CsrRecord rec;
                    // With no open record, only the root element may come here.
                    if (readStack.Count == 0)
                    {
                        if (rootRead || reader.LocalName != RootName) return false;
                        rootRead = true;
                        // Resets the record, and at level 0 also the open-record stack, before the
                        // file's values are set.
                        Clear(0);
                        rec = this;
                    }
                    else
                    {
                        rec = readStack.Peek().AddRecord(reader.LocalName);
                    }
                    // Read before moving to the attributes, because on an attribute node
                    // IsEmptyElement is false.
                    bool empty = reader.IsEmptyElement;
                    if (reader.MoveToFirstAttribute())
                    {
                        do { rec.SetValue(reader.LocalName, reader.Value); } while (reader.MoveToNextAttribute());
                        // Puts the reader back on the element so the caller's next Read continues
                        // after it.
                        reader.MoveToElement();
                    }
                    // An empty element has no end tag to pop it, so it is never pushed.
                    if (!empty) readStack.Push(rec);
                    return true;
                case XmlNodeType.EndElement:
                    // An end tag with no open record lies outside the root.
                    if (readStack.Count == 0) return false;
                    readStack.Pop();
                    return true;
                case XmlNodeType.Text:
                case XmlNodeType.CDATA:
                    return false;
                // Whitespace, comments, the declaration and other node kinds are accepted and
                // ignored.
                default:
                    return true;
            }
        }

        /// <summary>
        /// Hides the base Clear, so the stack is cleared only when the call is made through a
        /// CSRObjectGVxod reference.
        /// </summary>
        public new void Clear(int level)
        {
            base.Clear(level);
            if (level == 0) { readStack.Clear(); }
        }
    }

    /// <summary>
    /// Legal entity record under the root; the export checks its NameP, NameUL, OGRN and the
    /// applicants under GOtpr.
    /// </summary>
    public class CSRObjectUL : CsrRecord
    {
        public CsrString NameP { get { return Str("NameP"); } }
        public CsrString OGRN { get { return Str("OGRN"); } }
        public CsrString INN { get { return Str("INN"); } }
        public CsrRecordList<RecordNameUL> NameUL { get { return List<RecordNameUL>("NameUL"); } }
        public CsrRecordList<RecordGOtpr> GOtpr { get { return List<RecordGOtpr>("GOtpr"); } }
    }

    /// <summary>
    /// Sole trader record; the export requires FamFL and NameFL, then INN or OGRNIP depending on
    /// the form.
    /// </summary>
    public class CSRObjectIP : CsrRecord
    {
        public CsrString FamFL { get { return Str("FamFL"); } }
        public CsrString NameFL { get { return Str("NameFL"); } }
        public CsrString OtchFL { get { return Str("OtchFL"); } }
        public CsrString INN { get { return Str("INN"); } }
        public CsrString OGRNIP { get { return Str("OGRNIP"); } }
        public CsrRecordList<RecordFL> IPFL { get { return List<RecordFL>("IPFL"); } }
    }

    public class RecordNameUL : CsrRecord
    {
        public CsrString NameP { get { return Str("NameP"); } }
    }

    /// <summary>Заявитель (sender of the application).</summary>
    public class RecordGOtpr : CsrRecord
    {
        public CsrInt IdVidOtpr { get { return Int("IdVidOtpr"); } }
        public CsrRecordList<RecordFLObj> FLObj { get { return List<RecordFLObj>("FLObj"); } }
    }

    /// <summary>
    /// An applicant counts as given for the export when the FamFL of its FL is filled in.
    /// </summary>
    public class RecordFLObj : CsrRecord
    {
        public RecordFL FL { get { return One<RecordFL>("FL"); } }
        public CsrRecordList<RecordContactObj> ContactObj { get { return List<RecordContactObj>("ContactObj"); } }
    }

    public class RecordFL : CsrRecord
    {
        public CsrString FamFL { get { return Str("FamFL"); } }
        public CsrString NameFL { get { return Str("NameFL"); } }
        public CsrString OtchFL { get { return Str("OtchFL"); } }
        public CsrString INN { get { return Str("INN"); } }
    }

    public class RecordContactObj : CsrRecord
    {
        public RecordContact Contact { get { return One<RecordContact>("Contact"); } }
    }

    public class RecordContact : CsrRecord
    {
        public CsrString EMail { get { return Str("EMail"); } }
    }

    /// <summary>
    /// These records have no typed accessors; their values are reached by name through the base
    /// record.
    /// </summary>
    public class RecordAdr : CsrRecord { }

    /// <summary>Лицо, осуществляющее майнинг (forms M70001/M70010), record "MN".</summary>
    public class CSRObjectMiner : CsrRecord { }

    /// <summary>Оператор майнинговой инфраструктуры (forms M80001/M80010).</summary>
    public class CSRObjectOperator : CsrRecord { }

    public class RecordFLAdr : CsrRecord { }
    public class RecordNotary : CsrRecord { }
    public class RecordVxdSudFL : CsrRecord { }
    public class CsrVxShortRecord : CsrRecord { }
}
