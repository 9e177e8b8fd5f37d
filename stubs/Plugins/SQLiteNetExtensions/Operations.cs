// Stand-in for SQLiteNetExtensions' ...WithChildren operations (OneToMany relationships only),
// doing the work on sqlite-net: rows with an AutoIncrement key of 0 are inserted (not replaced),
// children are linked through their [ForeignKey] column and loaded by it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class Operations
    {
        public static void InsertOrReplaceWithChildren(this SQLiteConnection conn, object element, bool recursive = false)
        {
            var pk = conn.GetMapping(element.GetType()).PK;
            if (pk != null && pk.IsAutoInc && Convert.ToInt64(pk.GetValue(element)) == 0)
                conn.Insert(element);
            else
                conn.InsertOrReplace(element);
            if (recursive)
                foreach (var (prop, _, _) in Relations(element.GetType()))
                    foreach (var child in (IEnumerable)prop.GetValue(element) ?? new object[0])
                        conn.InsertOrReplaceWithChildren(child, true);
            Link(conn, element);
        }

        public static void InsertAllWithChildren(this SQLiteConnection conn, IEnumerable elements, bool recursive = false)
        {
            var list = elements.Cast<object>().ToList();
            conn.InsertAll(list, false);
            foreach (var element in list)
            {
                if (recursive)
                    foreach (var (prop, _, _) in Relations(element.GetType()))
                        foreach (var child in (IEnumerable)prop.GetValue(element) ?? new object[0])
                            conn.InsertOrReplaceWithChildren(child, true);
                Link(conn, element);
            }
        }

        /// <summary>
        /// Updates the row and relinks the children now in its lists; children no longer listed lose
        /// the link (NULL key). Children not yet stored are not inserted.
        /// </summary>
        public static void UpdateWithChildren(this SQLiteConnection conn, object element)
        {
            conn.Update(element);
            Link(conn, element);
        }

        public static T GetWithChildren<T>(this SQLiteConnection conn, object pk, bool recursive = false) where T : new()
        {
            var element = conn.Get<T>(pk);
            LoadChildren(conn, element, recursive);
            return element;
        }

        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null, bool recursive = false) where T : new()
        {
            var table = conn.Table<T>();
            var elements = (filter == null ? table : table.Where(filter)).ToList();
            foreach (var element in elements)
                LoadChildren(conn, element, recursive);
            return elements;
        }

        /// <summary>
        /// Each [OneToMany] list property of the type with the child's [ForeignKey] property pointing
        /// back at the type.
        /// </summary>
        static IEnumerable<(PropertyInfo list, Type childType, PropertyInfo foreignKey)> Relations(Type type)
        {
            foreach (var prop in type.GetProperties().Where(p => p.GetCustomAttribute<OneToManyAttribute>(true) != null))
            {
                var childType = prop.PropertyType.GetGenericArguments()[0];
                var fk = childType.GetProperties().First(p => p.GetCustomAttribute<ForeignKeyAttribute>(true)?.ForeignType.IsAssignableFrom(type) == true);
                yield return (prop, childType, fk);
            }
        }

        static void Link(SQLiteConnection conn, object element)
        {
            foreach (var (prop, childType, fk) in Relations(element.GetType()))
            {
                var id = conn.GetMapping(element.GetType()).PK.GetValue(element);
                var childMap = conn.GetMapping(childType);
                var fkColumn = childMap.FindColumnWithPropertyName(fk.Name).Name;
                var ids = new List<object> { id };
                foreach (var child in (IEnumerable)prop.GetValue(element) ?? new object[0])
                {
                    fk.SetValue(child, id);
                    ids.Add(childMap.PK.GetValue(child));
                }
                var marks = string.Join(",", ids.Skip(1).Select(_ => "?"));
                conn.Execute($"update \"{childMap.TableName}\" set \"{fkColumn}\" = NULL where \"{fkColumn}\" = ? and \"{childMap.PK.Name}\" not in ({marks})", ids.ToArray());
                if (ids.Count > 1)
                    conn.Execute($"update \"{childMap.TableName}\" set \"{fkColumn}\" = ? where \"{childMap.PK.Name}\" in ({marks})", ids.ToArray());
            }
        }

        static void LoadChildren(SQLiteConnection conn, object element, bool recursive)
        {
            foreach (var (prop, childType, fk) in Relations(element.GetType()))
            {
                var id = conn.GetMapping(element.GetType()).PK.GetValue(element);
                var childMap = conn.GetMapping(childType);
                var list = (IList)Activator.CreateInstance(prop.PropertyType);
                foreach (var child in conn.Query(childMap, $"select * from \"{childMap.TableName}\" where \"{childMap.FindColumnWithPropertyName(fk.Name).Name}\" = ?", id))
                {
                    if (recursive)
                        LoadChildren(conn, child, true);
                    list.Add(child);
                }
                prop.SetValue(element, list);
            }
        }
    }
}
