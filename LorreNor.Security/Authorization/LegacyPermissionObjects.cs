/*
 * Defines the permission type flags and the PermissionObject hierarchy, in which each subclass
 * reports a fixed PermissionType. Role derives from Task, so a Role also carries the Task lists
 * but reports Role. The Role and Task values and classes are obsolete as warnings, leaving
 * Operation as the supported type.
 */
using System;
using System.Collections.Generic;

namespace LorreNor.Security.Authorization
{
	/// <summary>
	/// A flags enum, so values can be combined, as in the deprecated permissionTypes parameters;
	/// the prefix and full-name helpers accept only a single value and throw on combinations.
	/// </summary>
	[Flags]
	public enum PermissionType
	{
        [Obsolete("Данный метод более не поддерживается в связи с оптимизацией производительности.", false)]
		Role = 0x0001,
        [Obsolete("Данный метод более не поддерживается в связи с оптимизацией производительности.", false)]
		Task = 0x0002,
		Operation = 0x0004
	}
    
    /// <summary>
    /// The debugger shows the full context name through ToString, which calls the GetFullName
    /// extension.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ToString()}")]
    public abstract class PermissionObject
    {
        public abstract PermissionType PermissionType { get; }

        public String Subsystem { get; set; }

        public String StructContext { get; set; }

        public String Name { get; set; }

        public override String ToString()
        {
            return this.GetFullName();
        }
    }

    [Obsolete("Данный тип более не поддерживается в связи с оптимизацией производительности.", false)]
    public class Role : Task
    {
        public override PermissionType PermissionType
        {
            get
            {
                return PermissionType.Role;
            }
        }
    }

    [Obsolete("Данный тип более не поддерживается в связи с оптимизацией производительности.", false)]
    public class Task : PermissionObject
    {
        [Obsolete("Данное свойство более не поддерживается в связи с оптимизацией производительности.", false)]
        public List<Operation> Operations { get; set; }
        
        [Obsolete("Данное свойство более не поддерживается в связи с оптимизацией производительности.", false)]
        public List<Task> ChildTasks { get; set; }

        [Obsolete("Данное свойство более не поддерживается в связи с оптимизацией производительности.", false)]
        public List<Task> ParentTasks { get; set; }

        public override PermissionType PermissionType
        {
            get
            {
                return PermissionType.Task;
            }
        }		
    }

    public class Operation : PermissionObject
    {
        [Obsolete("Данное свойство более не поддерживается в связи с оптимизацией производительности.", false)]
        public List<Task> Tasks { get; set; }
        
        public override PermissionType PermissionType
        {
            get
            {
                return PermissionType.Operation;
            }
        }		
    }    
}
