/*
 * Represents a package, identified by id and version, together with an optional version constraint
 * and a task state. Equality and hashing use only Id, compared case-insensitively, and Version.
 * Two tasks for the same package version therefore compare equal in sets or dictionaries even when
 * their constraint or state differ, and changing those two mutable properties does not disturb a
 * hash-based collection.
 */
using System;
using NuGet;

namespace ElteLix.Updater.Core.Repositories
{
    public class PackageTask : IEquatable<PackageTask>
    {
        public PackageTask(string id, SemanticVersion version, IVersionSpec versionConstraint, PackageTaskState packageTaskState)
        {
            Id = id;
            Version = version;
            VersionConstraint = versionConstraint;
            PackageTaskState = packageTaskState;
        }

        public string Id { get; private set; }

        public SemanticVersion Version { get; private set; }

        public IVersionSpec VersionConstraint { get; set; }

        public PackageTaskState PackageTaskState { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as PackageTask;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            // Hashes Id with the same ordinal case-insensitive comparer that Equals uses, so "Foo"
            // and "foo" hash alike; a null Version adds 0.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Id)*3137 + (Version == null ? 0 : Version.GetHashCode());
        }

        public override string ToString()
        {
            if (Version == null)
            {
                return Id;
            }

            // With Version 1.0.0 and no constraint this gives "Foo 1.0.0 - State"; a constraint,
            // when present, appears in parentheses before the state.
            return VersionConstraint == null ? (Id + " " + Version + " - " + PackageTaskState) : (Id + " " + Version + " (" + VersionConstraint + ") - " + PackageTaskState);
        }

        public bool Equals(PackageTask other)
        {
            if (other == null)
            {
                return false;
            }

            // Version is compared with SemanticVersion's == operator, so versions match by value
            // rather than by reference.
            return Id.Equals(other.Id, StringComparison.OrdinalIgnoreCase) && Version == other.Version;
        }
    }
}
