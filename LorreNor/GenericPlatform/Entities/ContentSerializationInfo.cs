/*
 * Writes a tree of nodes through a writer. SerializeInternal either writes a primitive as one
 * named attribute, or writes a header, recurses into GetChildInfos and writes a footer. Subclasses
 * supply the shape flags, type name, version, metadata, store value and children. A node's id must
 * equal the context's next id when it is built.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.GenericPlatform.Entities
{
	/// <summary>
	/// One serializable node. The first visit writes its content, and every later visit writes only
	/// a reference to its id; an array, which has no id, is written again once it is closed.
	/// </summary>
	internal abstract class ContentSerializationInfo
	{
		private readonly long id;

		private readonly ContentSerializationContext creationContext;

		/// <summary>
		/// Set on the first visit before any children are walked, so a cycle leading back to a node
		/// still being written yields a reference instead of endless recursion.
		/// </summary>
		private bool isStartSerialize;

		protected abstract bool IsPrimitive
		{
			get;
		}

		protected abstract bool IsArray
		{
			get;
		}

		protected abstract string TypeName
		{
			get;
		}

		protected abstract string Name
		{
			get;
		}

		protected abstract Version Version
		{
			get;
		}

		protected ContentSerializationInfo(long id, ContentSerializationContext creationContext)
		{
			if (creationContext == null) throw new ArgumentNullException("creationContext");
			// The check ties construction to the id that GetOrAdd passes its factory. Any other id
			// throws InvalidOperationException.
			if (!(creationContext.GetId() == id)) throw new InvalidOperationException("Некорректный контекст");
			this.id = id;
			this.creationContext = creationContext;
		}

		public void Serialize(ContentSerializationContext context, IContetSerializationWriter writer)
		{
			this.SerializeInternal(context, writer);
		}

		protected virtual IEnumerable<ContentSerializationInfo> GetChildInfos(ContentSerializationContext context)
		{
			yield break;
		}

		protected abstract object GetStoreValue();

		protected virtual IEnumerable<KeyValuePair<string, string>> GetMetadata(ContentSerializationContext context)
		{
			yield break;
		}

		private void SerializeInternal(ContentSerializationContext context, IContetSerializationWriter writer)
		{
			if (this.isStartSerialize)
			{
				this.WriteReference(context, writer);
			}
			else
			{
				this.isStartSerialize = true;
				if (this.IsPrimitive)
				{
					this.WriteData(context, writer);
				}
				else
				{
					try
					{
						this.WriteHeader(context, writer);
						foreach (var item in this.GetChildInfos(context))
						{
							item.SerializeInternal(context, writer);
						}
					}
					finally
					{
						// The footer sits in finally so begin and end markers stay paired even
						// when a child throws.
						this.WriteFooter(context, writer);
						if (this.IsArray)
						{
							this.isStartSerialize = false;
						}
					}
				}
			}
		}

		private void WriteReference(ContentSerializationContext context, IContetSerializationWriter writer)
		{
			writer.WriteRef(context, this.id);
		}

		private void WriteHeader(ContentSerializationContext context, IContetSerializationWriter writer)
		{
			// Arrays get only a begin marker. Objects open with their id, type name and version,
			// then one attribute per metadata pair, then the property section that children fill.
			if (this.IsArray)
			{
				writer.WriteBeginArray(context);
				return;
			}
			writer.WriteBeginObject(context, this.id, this.TypeName, this.Version);
			foreach (var item in this.GetMetadata(context))
			{
				writer.WriteAttribute(context, item.Key, item.Value);
			}
			writer.WriteBeginProperties(context);
		}

		private void WriteData(ContentSerializationContext context, IContetSerializationWriter writer)
		{
			// Primitives become a single attribute named by Name holding the raw store value, with
			// no header, id or footer.
			writer.WriteAttribute(context, this.Name, this.GetStoreValue());
		}

		private void WriteFooter(ContentSerializationContext context, IContetSerializationWriter writer)
		{
			if (this.IsArray)
			{
				writer.WriteEndArray(context);
				return;
			}
			writer.WriteEndProperties(context);
			writer.WriteEndObject(context);
		}
	}
}
