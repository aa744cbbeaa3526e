/*
 * Exposes command metadata held in an IDataContext under fixed keys: name, full name, description,
 * and the enabled and visible flags. Every property reads its item through a DataContextHelper on
 * each access, so no value is cached here. Context lazily stores a CommandNodeContext, built from
 * Name, in the item that Acquire returns for the key "CommandNodeContext".
 */
using System.Diagnostics;
using LorreNor.Shared;
using LorreNor.Uc.Infrastructure.Interface.Contexts;

namespace LorreNor.Uc.Infrastructure.Interface.Commands
{
    [DebuggerDisplay("CommandNode:"
                     + " Name='{Name}'"
                     + "  FullName='{FullName}'"
                     + "  Visible='{Visible}'"
                     + "  Enabled='{Enabled}'")]
    public class CommandNode
    {
        private readonly DataContextHelper context;

        /// <summary>
        /// A null context throws ArgumentNullException before the helper is built.
        /// </summary>
        public CommandNode(IDataContext context)
        {
            if (context is null)
                throw new System.ArgumentNullException(nameof(context));

            this.context = new DataContextHelper(context);
        }

        public string Name => context.GetTypedItem<string>("Name").ContextItemValue;

        public string FullName => context.GetTypedItem<string>("FullName").ContextItemValue;

        public string Description => context.GetTypedItem<string>("Description").ContextItemValue;

        public bool Enabled => context.GetTypedItem<bool>("Enabled").ContextItemValue;

        public bool Visible => context.GetTypedItem<bool>("Visible").ContextItemValue;

        public CommandNodeContext Context
        {
            get
            {
                ITypedDataContextItem<CommandNodeContext> contextItem =
                    context.Acquire<CommandNodeContext>("CommandNodeContext");

                // When the item holds null, a new CommandNodeContext made from Name is written
                // into the item and returned; otherwise the stored instance is returned.
                CommandNodeContext value =
                    contextItem.ContextItemValue == null ?
                    contextItem.ContextItemValue = new CommandNodeContext(Name) :
                    contextItem.ContextItemValue;

                return value;
            }
        }
    }
}
