/*
 * Holds application data as a tree of named records, each an ordered list of text fields plus
 * child records, and lets typed subclasses read that data through small views. Children are
 * created through CsrRecordTypes, which picks the record class from the child's name or, failing
 * that, a type name. CsrRecordList and the CsrValue classes keep no data of their own: each read
 * goes back to the owning record, so a view always reflects the current fields and children.
 * Values are kept as text and parsed again on every read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Ixrivo.Lorrara.Csr.CsrObjects
{
    /// <summary>
    /// One record of an application: named field values and named child records, in the order they
    /// were added. Edit controls find records by name (CSRRecordName) and fields by name
    /// (CSRRecordFieldName); the typed classes below give the same data named properties.
    /// </summary>
    public class CsrRecord
    {
        /// <summary>
        /// A list of pairs keeps fields in insertion order; SetValue keeps a single pair per name.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        private readonly List<CsrRecord> children = new List<CsrRecord>();

        public CsrRecord() { }

        /// <summary>Element name of the record ("UL", "GOtpr", "FL" ...).</summary>
        public string RecordName { get; set; }

        public CsrRecord Parent { get; private set; }

        public IEnumerable<KeyValuePair<string, string>> Fields { get { return fields; } }

        public IEnumerable<CsrRecord> Children { get { return children; } }

        public string GetValue(string field)
        {
            // A missing field and an empty one both give "".
            foreach (var f in fields)
                if (f.Key == field) return f.Value;
            return "";
        }

        public void SetValue(string field, string value)
        {
            // An existing field is replaced in place and keeps its position; a new name is
            // appended; null is stored as "".
            for (int i = 0; i < fields.Count; i++)
                if (fields[i].Key == field)
                {
                    fields[i] = new KeyValuePair<string, string>(field, value ?? "");
                    return;
                }
            fields.Add(new KeyValuePair<string, string>(field, value ?? ""));
        }

        public List<CsrRecord> GetRecords(string name)
        {
            // A new list is returned on each call, so changing it does not change the children.
            return children.Where(c => c.RecordName == name).ToList();
        }

        /// <summary>First child record of that name, created (of the type the name or typeName gives) when absent.</summary>
        public CsrRecord GetOrAddRecord(string name, string typeName = null)
        {
            // Only the first child of that name is returned, and typeName matters only when none
            // exists yet.
            foreach (var c in children)
                if (c.RecordName == name) return c;
            return AddRecord(name, typeName);
        }

        public CsrRecord AddRecord(string name, string typeName = null)
        {
            CsrRecord r = CsrRecordTypes.Create(name, typeName);
            r.RecordName = name;
            r.Parent = this;
            children.Add(r);
            return r;
        }

        public void RemoveRecord(CsrRecord record)
        {
            children.Remove(record);
        }

        /// <summary>True when no field holds a value other than empty or "0" and every child is so too.</summary>
        public bool IsEmptyOrDefault()
        {
            // All is true on an empty set, so a record with no fields and no children counts as
            // empty; "0" counts as default, but "00" or " " do not.
            return fields.All(f => f.Value == "" || f.Value == "0") && children.All(c => c.IsEmptyOrDefault());
        }

        public void Clear(int level)
        {
            fields.Clear();
            children.Clear();
        }

        /// <summary>Every text value upper-cased, in this record and all below it.</summary>
        public void ToUpper()
        {
            for (int i = 0; i < fields.Count; i++)
                fields[i] = new KeyValuePair<string, string>(fields[i].Key, fields[i].Value.ToUpper(CultureInfo.CurrentCulture));
            foreach (var c in children) c.ToUpper();
        }

        protected CsrString Str(string field) { return new CsrString(this, field); }
        protected CsrInt Int(string field) { return new CsrInt(this, field); }
        protected CsrLong Long(string field) { return new CsrLong(this, field); }
        protected CsrDate Date(string field) { return new CsrDate(this, field); }
        protected CsrRecordList<T> List<T>(string name) where T : CsrRecord { return new CsrRecordList<T>(this, name); }
        /// <summary>
        /// The class is chosen from the name alone, and the cast throws InvalidCastException if
        /// that class is not T.
        /// </summary>
        protected T One<T>(string name) where T : CsrRecord { return (T)GetOrAddRecord(name); }
    }

    /// <summary>The record classes each record name is made of; names not listed make a plain CsrRecord.</summary>
    public static class CsrRecordTypes
    {
        /// <summary>
        /// Some names share a class: FL and IPFL both make RecordFL, and Adr and AdrObj both make
        /// RecordAdr.
        /// </summary>
        static readonly Dictionary<string, Func<CsrRecord>> byName = new Dictionary<string, Func<CsrRecord>>
        {
            { "GVxod", () => new CSRObjectGVxod() },
            { "UL", () => new CSRObjectUL() },
            { "IP", () => new CSRObjectIP() },
            { "NameUL", () => new RecordNameUL() },
            { "GOtpr", () => new RecordGOtpr() },
            { "FLObj", () => new RecordFLObj() },
            { "FL", () => new RecordFL() },
            { "IPFL", () => new RecordFL() },
            { "ContactObj", () => new RecordContactObj() },
            { "Contact", () => new RecordContact() },
            { "Adr", () => new RecordAdr() },
            { "AdrObj", () => new RecordAdr() },
            { "MN", () => new CSRObjectMiner() },
        };

        static readonly Dictionary<string, Func<CsrRecord>> byType = new Dictionary<string, Func<CsrRecord>>
        {
            { "CSRObjectMiner", () => new CSRObjectMiner() },
            { "CSRObjectOperator", () => new CSRObjectOperator() },
        };

        public static CsrRecord Create(string name, string typeName)
        {
            Func<CsrRecord> f;
            // The type name counts only when it is non-empty and the name is not listed: ("MN",
            // "CSRObjectOperator") still gives CSRObjectMiner, ("X", "CSRObjectOperator") gives
            // CSRObjectOperator, and ("X", null) gives a plain CsrRecord.
            if (!string.IsNullOrEmpty(typeName) && byName.TryGetValue(name, out f) == false && byType.TryGetValue(typeName, out f))
                return f();
            if (byName.TryGetValue(name, out f)) return f();
            return new CsrRecord();
        }
    }

    /// <summary>The child records of one name, seen as a list of their record class.</summary>
    public class CsrRecordList<T> : IEnumerable<T> where T : CsrRecord
    {
        readonly CsrRecord owner;
        readonly string name;

        public CsrRecordList(CsrRecord owner, string name)
        {
            this.owner = owner;
            this.name = name;
        }

        /// <summary>
        /// Count and the indexer filter the owner's children on every call, so they follow
        /// additions and removals made elsewhere.
        /// </summary>
        public int Count { get { return owner.GetRecords(name).Count; } }

        public T this[int index] { get { return (T)owner.GetRecords(name)[index]; } }

        /// <summary>
        /// The new record goes after all existing children, so it becomes the last one of this
        /// name.
        /// </summary>
        public T Add() { return (T)owner.AddRecord(name); }

        public IEnumerator<T> GetEnumerator() { return owner.GetRecords(name).Cast<T>().GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>A field of a record seen as a typed value; the record keeps it as text.</summary>
    public abstract class CsrValue<T>
    {
        protected readonly CsrRecord Record;
        protected readonly string Field;

        protected CsrValue(CsrRecord record, string field)
        {
            Record = record;
            Field = field;
        }

        public T Value
        {
            // The text is parsed on every read, and an assignment stores the formatted text in the
            // record.
            get { return Parse(Record.GetValue(Field)); }
            set { Record.SetValue(Field, Format(value)); }
        }

        /// <summary>
        /// Whitespace-only text counts as empty here, unlike in IsEmptyOrDefault.
        /// </summary>
        public bool IsEmpty() { return Record.GetValue(Field).Trim() == ""; }

        protected abstract T Parse(string s);
        protected abstract string Format(T v);

        public override string ToString() { return Record.GetValue(Field); }
    }

    public class CsrString : CsrValue<string>
    {
        public CsrString(CsrRecord r, string f) : base(r, f) { }
        protected override string Parse(string s) { return s; }
        protected override string Format(string v) { return v; }
    }

    public class CsrInt : CsrValue<int>
    {
        public CsrInt(CsrRecord r, string f) : base(r, f) { }
        /// <summary>
        /// Text that does not parse reads as 0: "12" gives 12, while "" and "1.5" give 0.
        /// </summary>
        protected override int Parse(string s) { int v; return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
        protected override string Format(int v) { return v.ToString(CultureInfo.InvariantCulture); }
    }

    public class CsrLong : CsrValue<long>
    {
        public CsrLong(CsrRecord r, string f) : base(r, f) { }
        protected override long Parse(string s) { long v; return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0; }
        protected override string Format(long v) { return v.ToString(CultureInfo.InvariantCulture); }
    }

    public class CsrDate : CsrValue<DateTime>
    {
        public CsrDate(CsrRecord r, string f) : base(r, f) { }
        /// <summary>
        /// Unparsable text reads as DateTime.MinValue; the written form has a literal T and no time
        /// zone, and the invariant parse reads it back.
        /// </summary>
        protected override DateTime Parse(string s) { DateTime v; return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out v) ? v : DateTime.MinValue; }
        protected override string Format(DateTime v) { return v.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture); }
    }
}
