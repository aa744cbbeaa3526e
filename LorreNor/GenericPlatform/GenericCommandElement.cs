/*
 * Abstract command element that requires an owner, takes its broker from it and gets a key from
 * that broker when constructed; IsAlive and IsBinded both depend on the owner reference, which
 * Dispose clears.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace LorreNor.GenericPlatform
{
  [DebuggerDisplay("{Name}: {Key}")]
  public abstract class GenericCommandElement : IGenericCommandElement, IDisposable
  {
    private GenericCommandOwner commandOwner;

    internal GenericCommandElement(GenericCommandDefinition commandDefinition, String name, GenericCommandOwner owner)
    {
      commandOwner = owner ?? throw new ArgumentNullException(nameof(owner));
      CommandDefinition = commandDefinition ?? throw new ArgumentNullException(nameof(commandDefinition));
      Name = name;
      Broker = owner.Broker;
      // The key is requested last, so the broker receives this instance with owner, definition,
      // name and broker already set.
      Key = Broker.GetNextElementIndex(this);
    }

    internal GenericCommandOwner Owner => commandOwner;

    public override int GetHashCode() => Key.GetHashCode();

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Clearing the owner atomically turns IsBinded and IsAlive false after disposal.
        Interlocked.Exchange(ref commandOwner, null);
      }
    }
    internal virtual void OnRegistered() { }
    internal virtual void OnUnregistered() { }

    public GenericCommandBroker Broker { get; }
    public GenericCommandKey Key { get; }
    public GenericCommandDefinition CommandDefinition { get; }
    public String Name { get; }
    public Boolean IsAlive
    {
      get
      {
        // Reading Owner once means a concurrent Dispose between the null check and the IsAlive
        // call cannot cause a null dereference.
        var o = Owner;
        return o != null && o.IsAlive;
      }
    }
    public Boolean IsBinded => !(Owner is null);

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
