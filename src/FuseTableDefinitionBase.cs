using System;

namespace NationalInstruments.FuseControls
{
    /// <summary>
    /// This is a base class for table definition classes that can no longer be
    /// changed once the table is initialized.
    /// </summary>
    public abstract class FuseTableDefinitionBase
    {
        /// <summary>
        /// Sealing is one-way: nothing here clears IsSealed, so once sealed, every later
        /// VerifyNotSealed call throws.
        /// </summary>
        internal virtual void Seal()
        {
            IsSealed = true;
        }

        /// <summary>
        /// Specifies if values can no longer be changed in this instance.
        /// </summary>
        protected bool IsSealed { get; private set; }

        /// <summary>
        /// Throws an exception if the instance is in 'sealed' mode.
        /// </summary>
        protected void VerifyNotSealed()
        {
            // Setters of derived definitions call this before changing state.
            if (IsSealed)
                throw new InvalidOperationException("Cannot change the row definition or its cell definitions once the table is initialized.");
        }
    }
}
