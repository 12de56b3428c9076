// Stand-in for the attributes of SQLiteNetExtensions (not served by NuGet).
using System;
using SQLite;

namespace SQLiteNetExtensions.Attributes
{
    [Flags]
    public enum CascadeOperation
    {
        None = 0,
        CascadeRead = 1 << 1,
        CascadeInsert = 1 << 2,
        CascadeDelete = 1 << 3,
        All = CascadeRead | CascadeInsert | CascadeDelete,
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
