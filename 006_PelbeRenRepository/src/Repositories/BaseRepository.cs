/*
 * Stores and loads model objects in a local SQLite database through an async connection, using the
 * SQLiteNetExtensions calls that also write and read related child objects. Every operation first
 * awaits InitializeAsync, which opens the connection once and keeps it in _connection for all
 * later calls. No operation rethrows. A failure is reported through ErrorMessage.Alert with the
 * title "Błąd", and the caller gets an empty list, a newly constructed object or a default value
 * instead. The query helpers put table and column names straight into the SQL text and pass only
 * the searched values as parameters.
 */
using SQLite;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using SQLiteNetExtensions.Extensions;
using SQLiteNetExtensionsAsync.Extensions;

namespace PelbeRen.Repository.Repositories
{
    /// <summary>
    /// Gives the DataStore members their SQLite implementation. Most methods take a message that is
    /// shown only when their database step throws.
    /// </summary>
    public class BaseRepository:DataStore<object>
    {
        /// <summary>
        /// Every alert in this class goes through this one instance.
        /// </summary>
        ErrorMessage _errorMessage;

        /// <summary>
        /// Stays null until InitializeAsync has succeeded.
        /// </summary>
        public SQLiteAsyncConnection _connection;
        /// <summary>
        /// Set only after a connection was created without error and is not null, so a failed
        /// attempt is retried by the next operation.
        /// </summary>
        private bool isInitialized;

        public BaseRepository()
        {
            _errorMessage = new ErrorMessage();
        }
        /// <summary>
        /// Called at the start of every operation. Once it has succeeded, later calls return at
        /// once.
        /// </summary>
        protected async Task InitializeAsync()
        {
            if (isInitialized)
                return;
          
            try {
                _connection = await new Database().Create();
                // When Create returns null or throws, the flag stays false and _connection is
                // null, so the next operation tries to create the connection again.
                if (_connection == null)
                    return;
            } catch {
                _connection = null;
                return;
            }

            isInitialized = true;
        }

        protected override async Task AddItem(object item, string message)
        {
            await InitializeAsync();
            try {
                // The second argument makes the insert go through the whole child graph, not only
                // direct children. Failures here show an alert with the given message.
                await _connection.InsertOrReplaceWithChildrenAsync(item, true);
            } catch (Exception) { await _errorMessage.Alert(message, "Błąd"); }
        }
        protected override async Task AddItems(IEnumerable<object> items, string message)
        {
            await InitializeAsync();
            try {
                // Failures show an alert here too, using the message parameter as in the other
                // methods.
                await _connection.InsertAllWithChildrenAsync(items);
            } catch (Exception) { await _errorMessage.Alert(message, "Błąd"); }

        }

        protected override async Task UpdateItem(object item, string message) 
        {
            await InitializeAsync();

            // The flag carries the failure out of the catch. The alert with the caller's message
            // is awaited only after the try block has ended, and the same pattern is used below.
            bool stop = false;
            try {
                await _connection.UpdateWithChildrenAsync(item);
            } catch (Exception) {
                stop = true;
            } 

            if (stop) {
                await _errorMessage.Alert(message, "Błąd");
            }
        }
        protected override async Task DeleteItem(object item, string message) 
        {
            await InitializeAsync();

            bool stop = false;
            try {
                // Uses the plain delete by primary key, not a WithChildren call.
                await _connection.DeleteAsync(item);
            } catch (Exception) {
                stop = true;
            } 

            if (stop) {
                await _errorMessage.Alert(message, "Błąd");
            }
        }

        /// <summary>
        /// Drops and recreates the table for T, so the rows go and the table is rebuilt from T's
        /// current mapping.
        /// </summary>
        protected override async Task DeleteAll<T>(string message)
        {
            await InitializeAsync();

            bool stop = false;
            try {
                await _connection.DropTableAsync<T>();
                await _connection.CreateTableAsync<T>();
            } catch (Exception) {
                stop = true;
            } 

            if (stop) {
                await _errorMessage.Alert(message, "Błąd");
            }

        }
        /// <summary>
        /// Removes only the rows of T's table and keeps the table itself, unlike DeleteAll.
        /// </summary>
        protected async Task DeleteAllAsync<T>(string message)
        {
            await InitializeAsync();

            bool stop = false;
            try {
                await _connection.DeleteAllAsync<T>();
            } catch (Exception) {
                stop = true;
            } 

            if (stop) {
                await _errorMessage.Alert(message, "Błąd");
            }
        }


        /// <summary>
        /// Get Item by id
        /// </summary>
        /// <typeparam name="T">Any Type</typeparam>
        protected override async Task<T> GetItem<T>(int id, string message)
        {
            await InitializeAsync();

            // Returned when the lookup throws, so on failure callers get a newly constructed T
            // rather than null.
            var item = new T();
            bool stop = false;

            try {
                item = await _connection.GetWithChildrenAsync<T>(id);
            } catch (Exception) {
                stop = true;
            }

            if (stop)
                await _errorMessage.Alert(message, "Błąd");

            return item;
        }

        /// <summary>
        /// Get all items
        /// </summary>
        /// <typeparam name="T">Any Type</typeparam>
        /// <returns>Items</returns>
        protected override async Task <List<T>> GetItems<T>(string message, bool forceRefresh = false)
        {
            await InitializeAsync();

            var items = new List<T>();
            bool stop = false;
            try {
                // A null filter selects every row, and true loads children recursively. GetAll
                // below runs the same call.
                items = await _connection.GetAllWithChildrenAsync<T>(null, true);
            } catch (Exception) {
                stop = true;
            } 

            if (stop)
                await _errorMessage.Alert(message, "Błąd");

            return items;
        }

        protected override async Task<List<T>> GetAll<T>(string message)
        {
            await InitializeAsync();

            var items = new List<T>();
            bool stop = false;
            try {
                items = await _connection.GetAllWithChildrenAsync<T>(null, true);
            } catch (Exception) {
                stop = true;
            } 

            if (stop)
                await _errorMessage.Alert(message, "Błąd");
            
            return items;
        }

        /// <summary>
        /// Builds the delete from the table and column names and binds value as the only parameter,
        /// with null sent as an empty string. A non-empty query is run as given with no arguments,
        /// so it must hold no placeholders.
        /// </summary>
        protected override async Task<T> DeleteItemsByProperty<T>(string model, string property, string value, string query = "")
        {
            await InitializeAsync();

            var items = new T();
            try {
                object[] args = new object[0];
                if (query == "")
                {
                    query = $"delete from {model} where {property} = ?";
                    args = new object[] { value ?? "" };
                }
                
                await _connection.QueryAsync<T>(query, args);
            } catch (Exception ex) {
                // There is no message parameter here, so the alert shows the exception text.
                await _errorMessage.Alert(ex.Message, "Błąd");

            } 


            // Always a newly constructed T, whether the delete ran or failed; the query's rows are
            // not returned.
            return items;           
        }
        protected override async Task<List<T>> GetItemsByProperty<T>(string property, string model, string value, string who = "")
        {
            await InitializeAsync();

            var items = new List<T>();
            try {

                string query = "";
                object[] args = new object[0];

                // A Printer lookup with value BT or TCP searches settings rows by the Property and
                // Value1 columns and returns at once. Any other printer value falls through to the
                // general search.
                if (property == "Printer")
                {
                    if (value == "BT" || value == "TCP")
                    {
                        query = $"select * from {model} where Property = ? and Value1 = ?";
                        items = await _connection.QueryAsync<T>(query, property, value);
                        return items;
                    }
                }
              
                query = $"SELECT * FROM {model} order by {property}";
                // Barcode and NIP, in any letter case, match by prefix, while all other columns
                // match anywhere in the text. For example, property "Name" with value "ab" binds
                // "%ab%", and property "Nip" with value "52" binds "52%".
                var wildcard = property.ToUpper() == "BARCODE" || property.ToUpper() == "NIP" ? "" : "%";
                // An empty value keeps the query without a WHERE clause, so every row is returned
                // sorted by the column.
                if (value != "")
                {
                    query = $"SELECT * FROM {model} WHERE {property} LIKE ? order by {property}";
                    args = new object[] { wildcard + value + "%" };
                }


                // For the Contractor table, who "1" to "4" adds the matching IsFiltrIdx flag
                // column as a condition. The trailing space in way joins it to "and" or "order
                // by", and the LIKE argument set above stays bound when value is not empty.
                if (model == "Contractor")
                {
                    if (who != "")
                    {
                        var way = "";

                        switch (who)
                        {
                            case "1":
                                way = "IsFiltrIdx1 = 1 ";
                                break;
                            case "2":
                                way = "IsFiltrIdx2 = 1 ";
                                break;
                            case "3":
                                way = "IsFiltrIdx3 = 1 ";
                                break;
                            case "4":
                                way = "IsFiltrIdx4 = 1 ";
                                break;
                        }

                        if (value != "")
                        {
                            query = $"SELECT * FROM {model} WHERE {way}and {property} LIKE ? order by {property}";
                        }
                        else
                        {
                            query = $"SELECT * FROM {model} where {way}order by {property}";
                        }

                    }
                }          

                items = await _connection.QueryAsync<T>(query, args);
            } catch (Exception ex) {
                // Failures show the exception's own text and leave items as an empty list.
                await _errorMessage.Alert(ex.Message, "Błąd");

            } 


            return items;      
        }

        protected async Task<List<Document>> GetDocumentsForCompletion(string message)
        {
            await InitializeAsync();
            List<Document> documents = new List<Document>();
            bool stop = false;
            try
            {
                // Loads only documents flagged for completion, together with their children.
                documents = await _connection.GetAllWithChildrenAsync<Document>(T => T.IsForCompletion == true);

            }
            catch (Exception)
            {
                stop = true; 
            }          

            if (stop)
                await _errorMessage.Alert(message, "Błąd");

            return documents;
        }

        protected async Task<List<Document>> GetDocuments(string message)
        {
            await InitializeAsync();
            List<Document> documents = new List<Document>();
            bool stop = false;
            try
            {
                documents = await _connection.GetAllWithChildrenAsync<Document>(T => T.IsForCompletion == false);
                // Sorted in memory after loading, highest Id first.
                documents = documents.OrderByDescending(d => d.Id).ToList();

            }
            catch (Exception)
            {
                stop = true;
            }

            if (stop)
                await _errorMessage.Alert(message, "Błąd");

            return documents;
        }

        protected override async Task<T> GetItemByProperty<T>(string property, string model, string value, string message) 
        {
            await InitializeAsync();

            var items = new List<T>();
            bool stop = false;
            try {
                // Matches one column exactly. The value is bound as a parameter, with null sent as
                // an empty string.
                items = await _connection.QueryAsync<T>($"SELECT * FROM {model} WHERE {property} = ?", value ?? "");
            } catch (Exception) {
                 stop = true;
            } 

            if (stop)
                await _errorMessage.Alert(message, "Błąd");

            // Only the first matching row is returned. With no match, or after a failure, the
            // result is T's default value, such as null for a class.
            return items.FirstOrDefault();
        }
    }
}
