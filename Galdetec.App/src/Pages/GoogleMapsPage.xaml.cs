/*
 * Draws a route on a Google map. On first appearance the page subscribes to two events from its
 * view model. The polyline handler builds a dark blue line through the given positions and an
 * origin pin at the first position. Then, on the main thread, it replaces the map's lines and pins
 * and frames the camera between the first and last positions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galdetec.App.Helpers;
using Galdetec.App.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Essentials;

namespace Galdetec.App.Pages
{
    public partial class GoogleMapsPage : GaldetecBaseContentPage
    {
        /// <summary>
        /// Cleared after the first OnAppearing so that later appearances don't attach the handlers
        /// again, which would make each event fire twice.
        /// </summary>
        private bool _initialLoad = true;
        
        public GoogleMapsPage()
        {
            InitializeComponent();            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (_initialLoad)
            {
                // The cast throws unless BindingContext is already a GoogleMapsViewModel when the
                // page first appears.
                GoogleMapsViewModel viewModel = (GoogleMapsViewModel)BindingContext;
                
                viewModel.DrawPolylineEvent += CalculatePolyline;
                viewModel.UpdateCameraPositionEvent += UpdateCameraPosition;
            }

            _initialLoad = false;
        }

        /// <summary>
        /// Needs at least one position: First() and Last() throw on an empty list.
        /// </summary>
        private void CalculatePolyline(List<Position> positions)
        {
            Pin pin = new Pin
            {
                Position = new Position(positions.First().Latitude, positions.First().Longitude),
                Label = LiteralsHelper.GetLiteral("MileageMapPage_Origin")
            };

            Polyline polyline = new Polyline
            {
                StrokeColor = Color.DarkBlue,
                StrokeWidth = 3
            };
            
            foreach (var position in positions)
            {
                polyline.Positions.Add(position);
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                map.Polylines.Clear();
                // A single position draws no line, only the origin pin.
                if (polyline.Positions?.Count() > 1)
                {
                    map.Polylines.Add(polyline);
                }
                    
                map.Pins.Clear();
                map.Pins.Add(pin);

                UpdateCameraPosition(positions.First(), positions.Last());
            });
        }

        private void UpdateCameraPosition(Position begin, Position end)
        {
            double distance = GetDistance(begin, end);

            // The region is centred on the plain average of the endpoints, with a radius of the
            // straight-line endpoint distance divided by 1.5; endpoints 3 km apart give a 2 km
            // radius.
            map.MoveToRegion(MapSpan.FromCenterAndRadius(
                new Position((begin.Latitude + end.Latitude) /2, (begin.Longitude + end.Longitude) /2), 
                Distance.FromKilometers(distance / 1.5)));
        }

        private double GetDistance(Position begin, Position end)
        {
            return Location.CalculateDistance(begin.Latitude, begin.Longitude, end.Latitude, end.Longitude, DistanceUnits.Kilometers);
        }
    }
}
