/*
 * Saves a changed position to the local database through a PositionRepository from the
 * Xamarin.Forms DependencyService, which is asked again on every access to the property rather
 * than kept in a field.
 */
using PelbeRen.Repository.Repositories;
using PelbeRen.Repository.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    class UpdatePositionInDatabase
    {
        PositionRepository repository
        {
            get { return DependencyService.Get<PositionRepository>(); }
        }

        public async Task Update(Position position)
        {
            await repository.UpdateItemAsync(position);
        }


    }
}
