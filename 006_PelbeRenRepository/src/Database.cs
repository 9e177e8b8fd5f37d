/*
 * Gets the platform's SQLite connection through Xamarin.Forms DependencyService and creates the
 * tables for six model types before returning it. Any exception while connecting or creating a
 * table shows an alert and yields null, so callers must check the result before use.
 */
using System;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;
using SQLite;
using Xamarin.Forms;

namespace PelbeRen.Repository
{
    class Database
    {
        public async Task<SQLiteAsyncConnection> Create()
        {
            SQLiteAsyncConnection connection=null;
            try
            {   
                connection=DependencyService.Get<ISQLiteAsyncConnection>().GetConnection();
                await connection.CreateTableAsync<Contractor>();
                await connection.CreateTableAsync<Product>();
                await connection.CreateTableAsync<Position>();
                await connection.CreateTableAsync<Document>();
                await connection.CreateTableAsync<Colors>();
                await connection.CreateTableAsync<Settings>();
            }
            catch (Exception ex)
            {
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(new Acr.UserDialogs.AlertConfig
                {
                    Title="Błąd",
                    Message=$"Brak połączenia do lokalnej bazy danych.{(ex.Message ?? "")}",
                    OkText = "OK"
                });
                // The partly set-up connection is dropped, and no table after the failing one is
                // created.
                return null;
            }			
            return connection;
        
        }
    }
}
