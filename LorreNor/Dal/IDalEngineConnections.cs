/*
 * Contract for a disposable source of connections, each created for a command id and a named
 * connection alias.
 */
using System;

#nullable enable 

namespace LorreNor.Dal
{
    public interface IDalEngineConnections : IDisposable
    {
        DalConnection CreateConnection(DalCommandId dalCommandId, string connectionAliasName);
    }
}
