/*
 * Describes one command-line switch: its identifier, its syntax text and description for help
 * output, and a caller-supplied check that decides whether a parsed Argument is valid. All values
 * are set once in the constructor and exposed read-only.
 */
namespace ElteLix.Shared.Library
{
    using System;

    /// <summary>
    /// Contains syntax and help data for arguments used within an application.
    /// </summary>
    public sealed class ArgumentDefinition
    {
        /// <summary>
        /// Initializes a new <see cref="ArgumentDefinition"/> instance.
        /// </summary>
        /// <param name="argumentSwitch">A <see cref="String"/> containing a single argument.</param>
        /// <param name="syntax">A <see cref="String"/> containing zero or more argument values.</param>
        /// <param name="description">A <see cref="String"/> containing a description of the argument.</param>
        /// <param name="verifier">A <see cref="Func{Argument, Boolean}"/> to call when the argument is verified.</param>
        public ArgumentDefinition(string argumentSwitch, string syntax, string description, Func<Argument, bool> verifier)
        {
            // Only the switch goes through a check; syntax, description and verifier are stored
            // exactly as passed, so they may be null.
            this.ArgumentSwitch = Common.EnsureNotEmpty(argumentSwitch);
            this.Syntax = syntax;
            this.Description = description;
            // A null verifier is accepted here and only fails when Verify invokes it.
            this.Verifier = verifier;
        }

        /// <summary>
        /// Gets the value of the switch used to identify an argument.
        /// </summary>
        public string ArgumentSwitch
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a <see cref="String"/> containing the syntax accepted for the argument.
        /// </summary>
        public string Syntax
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a <see cref="String"/> containing a description of the argument.
        /// </summary>
        public string Description
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the function called when the argument is verified.
        /// </summary>
        public Func<Argument, bool> Verifier
        {
            get;
            private set;
        }

        /// <summary>
        /// Verifies the specified argument.
        /// </summary>
        /// <param name="argument">The <see cref="Argument"/> to verify.</param>
        /// <returns>true if the argument is valid; otherwise false.</returns>
        public bool Verify(Argument argument)
        {
            // Validation is entirely up to the stored delegate; a null Verifier throws
            // NullReferenceException at this call.
            return this.Verifier(argument);
        }
    }
}
