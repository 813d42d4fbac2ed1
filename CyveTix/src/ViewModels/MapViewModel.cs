/*
 * Receives a Deal, and optionally the user's current position, through the shared
 * INavigationParameter when it is constructed. It then clears the shared Parameter so a later
 * screen does not pick up the same deal. Route lookups are passed through to DealService.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using MetroLog;
using MvvmCross;
using CyveTix.Helpers;
using CyveTix.Interfaces;
using CyveTix.Model;
using CyveTix.Services;
using Plugin.Geolocator.Abstractions;


namespace CyveTix.ViewModels
{
    public class MapViewModel : RSBaseViewModel
    {
        public Plugin.Geolocator.Abstractions.Position currentUserPosition;
        public Deal Deal;
        public MapViewModel() : base()
        {
            INavigationParameter parameters;
            parameters = Mvx.IoCProvider.Resolve<INavigationParameter>();
            if (parameters != null)
            {
                // The as cast leaves Deal null when the parameter is missing or is not a Deal.
                Deal = parameters.Parameter as Deal;

                // currentUserPosition keeps its default when none was supplied, and the shared
                // position itself is not cleared.
                if (parameters.currentUserPosition != null)
                {
                    currentUserPosition = parameters.currentUserPosition;
                }

                parameters.Parameter = null;
            }
        }

        /// <summary>
        /// A new DealService is created for each call, and the addresses and API key are forwarded
        /// unchanged; the parsed directions object is returned as is.
        /// </summary>
        public async Task<RootGoogleDirectionObject> GetIntermediateWayPoints(string fromaddr, string toaddr, string apikey)
        {
            DealService service = new DealService();
            return await service.GetIntermediateWayPoints(fromaddr,toaddr,apikey);
        }
    }
}
