// Stand-in for the attributes of SQLiteNetExtensions (not served by NuGet).
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>
    /// Unlike the library, which also defines None, CascadeRead and CascadeDelete, this enum holds
    /// only CascadeInsert, and All is just CascadeInsert.
    /// </summary>
    [Flags]
    public enum CascadeOperation
    {
        CascadeInsert = 1 << 2,
        // the stand-in carries out only the insert cascade; reading is never recursive
        All = CascadeInsert,
    }

    public abstract class RelationshipAttribute : IgnoreAttribute
    {
        public CascadeOperation CascadeOperations { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : RelationshipAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class OneToOneAttribute : RelationshipAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : IndexedAttribute
    {
        public Type ForeignType { get; private set; }

        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }
    }
}
