/*
 * Internal view of a command: its id, its text and a manageable flag.
 */
namespace LorreNor.Dal
{    
    internal interface IDalManageableCommand 
    {
        DalCommandId Id { get; }
        string CommandText { get; }
        bool IsManageable { get; }
    }
}
