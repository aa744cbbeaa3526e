/*
 * Base for option objects that save themselves to a stream as indented JSON and tell an owning
 * service when they first change. Save and Read work on the runtime type, so a derived class's own
 * properties go into and come back from the file. MarkModified only records a change when Owner is
 * set and Modified is false. After that, it does nothing until ResetModified clears the flag.
 */
using System;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LorreNor.Uc
{
    /// <summary>
    /// 取り扱うオプションに対応した派生クラスを作成し、明示的にAddメソッドで登録する必要がある。
    /// </summary>
    public abstract class UcSmartOptionsContainer
    {
        /// <summary>
        /// This is a field, not a property, so the serializer skips it by default and it never
        /// reaches the file.
        /// </summary>
        private bool isNewlyCreated;

        protected UcSmartOptionsContainer(string key)
        {
            Key = key;
        }

        /// <summary>
        /// 各アプリで自由に値を利用できるようにするためのプロパティ。
        /// </summary>
        public UcOptionType OptionType { get; set; }

        /// <summary>
        /// オプションを一意とするための値を設定。
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// オプション設定がデフォルトから変更されているかを示す。
        /// </summary>
        [JsonIgnore]
        public bool Modified { get; private set; } = false;

        internal DateTime LastModifiedTime { get; set; }

        internal UcSmartOptionsService Owner { get; set; }

        /// <summary>
        /// 新しく作られたかどうかの値を返す。オプションファイルが存在しない場合新しく作られる。
        /// </summary>
        /// <returns></returns>
        public bool IsNewlyCreated() => isNewlyCreated;

        /// <summary>
        /// 新しく作られたかどうかの値を設定。
        /// </summary>
        /// <param name="value"></param>
        internal void SetNewlyCreated(bool value)
        {
            isNewlyCreated = value;
        }

        /// <summary>
        /// Modifiedをfalseにする。
        /// </summary>
        public void ResetModified()
        {
            Modified = false;
        }

        /// <summary>
        /// オプションをファイルに保存する。
        /// </summary>
        public virtual void Save(Stream stream)
        {
            // Passing GetType() instead of the base type makes the serializer write every public
            // property of the derived class.
            JsonSerializer.Serialize(stream, this, this.GetType(), JsonOptions);
        }

        /// <summary>
        /// オプションをファイルから読み込み、有効な値が読み取れた場合はそのオプションを返す。
        /// </summary>
        public virtual UcSmartOptionsContainer Read(Stream stream)
        {
            // Builds a new instance of the same runtime type and leaves this object as it is. JSON
            // that is just null gives null.
            return (UcSmartOptionsContainer)JsonSerializer.Deserialize(stream, this.GetType(), JsonOptions);
        }

        /// <summary>
        /// Modifiedをtrueにする。
        /// ユーザーがOptionの値を変更したが、設定をしていない場合はこのメソッドを呼び出さない。
        /// </summary>
        protected internal void MarkModified()
        {
            // Without an Owner nothing is recorded. Once Modified is true, more calls do not queue
            // the object twice.
            if (!Modified && Owner != null)
            {
                Modified = true;
                LastModifiedTime = DateTime.Now;

                Owner.AddToModifiedQueue(this);
            }
        }

        /// <summary>
        /// Null properties are still written, but Modified keeps its JsonIgnore. Relaxed escaping
        /// leaves non-ASCII text, such as Japanese, readable in the file.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions()
        {
            WriteIndented = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.Never,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };
    }
}
