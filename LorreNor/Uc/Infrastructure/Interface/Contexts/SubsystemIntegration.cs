/*
 * Holds a growable list of subsystem references, copied from the constructor's sequence and
 * extended one at a time by AddSubsystem. Readers get a read-only view rather than the list
 * itself.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using LorreNor.Shared;

namespace LorreNor.Uc.Infrastructure.Interface.Contexts
{
    [Serializable]
    public class SubsystemIntegration
    {
        #region Constructors

        public SubsystemIntegration(IEnumerable<SubsystemReference> subsystems)
        {
            if (subsystems == null) throw new ArgumentNullException("subsystems");

            // The sequence is copied, so later changes to the caller's collection do not affect
            // this object.
            this.subsystems = new List<SubsystemReference>(subsystems);
        }

        #endregion

        #region Approp

        public void AddSubsystem(SubsystemReference subsystem)
        {
            if (subsystem == null) throw new ArgumentNullException("subsystem");

            subsystems.Add(subsystem);
        }

        public ICollection<SubsystemReference> SubsystemReferenceCollection
        {
            // Each call wraps the live list, so the view also shows references added after it was
            // obtained, but it cannot be used to change them.
            get { return subsystems.AsReadOnly(); }
        }

        #endregion

        #region Implementation

        private readonly List<SubsystemReference> subsystems;
        #endregion
    }
}
