/*
 * Declares an abstract, asynchronous storage contract that subclasses implement and call, since
 * every member is protected. Writes take the class type T, while reads and deletes take a per-call
 * type t that needs a parameterless constructor. Every member also receives a string, named
 * message, who or query.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.Repository
{
    public abstract class DataStore<T>
    {
        protected abstract Task AddItem(T item, string message);        
        protected abstract Task AddItems(IEnumerable<T> items, string message);    
        protected abstract Task UpdateItem(T item, string message);
        protected abstract Task DeleteItem(T item, string message);
        protected abstract Task DeleteAll<t>(string message) where t : new();
        protected abstract Task<t> GetItem<t>(int id, string message) where t : new();
        protected abstract Task<List<t>> GetItems<t>(string message, bool forceRefresh = false) where t : new();
        protected abstract Task<List<t>> GetAll<t>(string message) where t : new();
        protected abstract Task<List<t>> GetItemsByProperty<t>(string property, string model, string value, string who) where t : new();
        protected abstract Task<t> GetItemByProperty<t>(string property, string model, string value, string message) where t : new();
        /// <summary>
        /// Unlike DeleteItem and DeleteAll, this returns a t rather than a plain Task.
        /// </summary>
        protected abstract Task<t> DeleteItemsByProperty<t>(string property, string model, string value, string query) where t : new();
    }
}
