// Stand-in for SQLiteNetExtensions.Async: relations read and written by reflection over the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensionsAsync.Extensions
{
    public static class ReadOperations
    {
        public static async Task<List<T>> GetAllWithChildrenAsync<T>(this SQLiteAsyncConnection conn) where T : new()
        {
            var list = await conn.Table<T>().ToListAsync();
            foreach (var element in list)
            {
                await conn.GetChildrenAsync(element);
            }
            return list;
        }

        public static async Task GetChildrenAsync<T>(this SQLiteAsyncConnection conn, T element)
        {
            foreach (var relation in Relation.Of(element.GetType()))
            {
                var key = relation.Key;
                if (key == null)
                {
                    continue;
                }
                var mapping = await conn.GetMappingAsync(relation.ChildType);
                // Every relationship attribute other than OneToOne is read here as one-to-many
                // through a foreign key on the child, so ManyToMany, which the library loads
                // through its intermediate table, is not handled as the library does.
                if (relation.IsOneToOne)
                {
                    relation.Property.SetValue(element, await conn.FindAsync(key.GetValue(element), mapping));
                }
                else
                {
                    var parentKey = (await conn.GetMappingAsync(element.GetType())).PK.GetValue(element);
                    var children = await conn.QueryAsync(mapping, $"select * from \"{mapping.TableName}\" where \"{mapping.FindColumnWithPropertyName(key.Name).Name}\" = ?", parentKey);
                    var list = (IList)Activator.CreateInstance(relation.Property.PropertyType);
                    children.ForEach(c => list.Add(c));
                    relation.Property.SetValue(element, list);
                }
            }
        }
    }

    public static class WriteOperations
    {
        public static async Task InsertOrReplaceAllWithChildrenAsync(this SQLiteAsyncConnection conn, IEnumerable elements, bool recursive = false)
        {
            foreach (var element in elements)
            {
                await conn.InsertOrReplaceWithChildrenAsync(element, recursive);
            }
        }

        public static async Task InsertOrReplaceWithChildrenAsync(this SQLiteAsyncConnection conn, object element, bool recursive = false)
        {
            if (element == null)
            {
                return;
            }
            // With recursive false no relation is kept, so only the element's own row is written,
            // whereas the library still updates the foreign keys and relationships of its direct
            // children.
            var relations = Relation.Of(element.GetType()).Where(r => recursive && r.Cascades(CascadeOperation.CascadeInsert)).ToList();
            foreach (var relation in relations.Where(r => r.IsOneToOne))
            {
                var child = relation.Property.GetValue(element);
                if (child != null)
                {
                    await conn.InsertOrReplaceWithChildrenAsync(child, true);
                    relation.Key?.SetValue(element, (await conn.GetMappingAsync(child.GetType())).PK.GetValue(child));
                }
            }
            await conn.InsertOrReplaceAsync(element);
            foreach (var relation in relations.Where(r => !r.IsOneToOne))
            {
                var parentKey = (await conn.GetMappingAsync(element.GetType())).PK.GetValue(element);
                foreach (var child in (IEnumerable)relation.Property.GetValue(element) ?? new object[0])
                {
                    relation.Key?.SetValue(child, parentKey);
                    await conn.InsertOrReplaceWithChildrenAsync(child, true);
                }
            }
        }
    }

    class Relation
    {
        public PropertyInfo Property;
        public RelationshipAttribute Attribute;
        public Type ChildType;
        public PropertyInfo Key;

        public bool IsOneToOne => Attribute is OneToOneAttribute;

        public bool Cascades(CascadeOperation operation) => (Attribute.CascadeOperations & operation) == operation;

        public static IEnumerable<Relation> Of(Type type)
        {
            foreach (var property in type.GetProperties())
            {
                var attribute = property.GetCustomAttribute<RelationshipAttribute>();
                if (attribute == null)
                {
                    continue;
                }
                var relation = new Relation { Property = property, Attribute = attribute };
                relation.ChildType = relation.IsOneToOne ? property.PropertyType : property.PropertyType.GetGenericArguments()[0];
                var keyOwner = relation.IsOneToOne ? type : relation.ChildType;
                var keyTarget = relation.IsOneToOne ? relation.ChildType : type;
                relation.Key = keyOwner.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>()?.ForeignType == keyTarget);
                yield return relation;
            }
        }
    }
}
