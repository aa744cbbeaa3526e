using System;

namespace Ixrivo.Lorrara.Csr.CsrValidate
{
    /// <summary>
    /// Marks a property of an edit block that shapes its validation: which of its fields are shown and
    /// which may stay empty. The setters change the fields' Visible and CanBeEmpty, which is what the
    /// form's validators check.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidatorPropertyAttribute : Attribute
    {
    }

    /// <summary>One check of a form: a field that must be filled in or must match its mask.</summary>
    public interface IValidator
    {
        /// <summary>Path of captions from the form to the field.</summary>
        string CSRControlName { get; }

        /// <summary>A validator made invisible is not run.</summary>
        bool IsVisible { get; set; }

        /// <summary>Empty text when the field passes; else what is wrong.</summary>
        string Check(out bool isWarning);
    }
}
