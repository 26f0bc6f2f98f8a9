/*
 * Edits an ordered list of route stops for a mileage expense, asks the maps service for the
 * driving route, and writes the distance, note text, map URL and itinerary back onto the expense.
 * Initialize sets the expense and fills GoogleMapsPlaces from its stored itinerary, or with two
 * placeholder entries. OnAppearing and the add, remove, reverse and round-trip commands then
 * change the list and renumber Order, recomputing the route whenever every entry is filled. Each
 * route result updates Distance and DistanceStr and raises events with decoded positions, so the
 * view can draw the line and move the camera. A round trip is kept as a blocked last entry that
 * copies the first, and saving needs every entry filled and a successful last route request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Galdetec.App.Core.ViewModels;
using Galdetec.App.DTO;
using Galdetec.App.DTO.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Managers.Interfaces;
using Galdetec.App.Services.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Galdetec.App.ViewModels
{
    public class GoogleMapsViewModel : GaldetecBaseViewModel, IParametizableViewModel<Mileage>
    {
        #region Private Attributes
        private readonly IGoogleMapsService _googleMapsService;
        private readonly IReportManager _reportManager;
        /// <summary>
        /// Entry limits: adding stops at 10 entries (a round-trip return counts as one), origin
        /// plus destination make the minimum of 2, and with a round trip 3 means origin, one stop
        /// and the return.
        /// </summary>
        private const int MAX_LOCATIONS = 10;
        private const int MIN_LOCATIONS = 2;
        private const int MIN_LOCATIONS_WITH_ROUNDTRIP = 3;
        /// <summary>
        /// GetDistance divides the summed leg lengths in meters by one of these factors, depending
        /// on the profile unit.
        /// </summary>
        private const double METERS_IN_A_MILE = 1609.34;
        private const double METERS_IN_A_KILOMETER = 1000;
        private const string MILES_TEXT = "mi";
        private const string KILOMETERS_TEXT = "km";
        /// <summary>
        /// Set in LoadData from the active profile; GetDistance compares it with MILES_TEXT to pick
        /// the divisor, so it must be set before any route is calculated.
        /// </summary>
        private string _distanceUnitText;
        /// <summary>
        /// Note text rebuilt from the stored itinerary at load; SaveMileageRoute swaps it for the
        /// new route text if Notes still contains it, and it stays null when there was no itinerary
        /// or the lookup failed.
        /// </summary>
        private string _previousComment;
        /// <summary>
        /// Number of filled entries counted by the latest ValidatePlaces call;
        /// UpdateVisibilityOptions uses it to decide whether a new destination may be added.
        /// </summary>
        private int _validLocations;
        /// <summary>
        /// First address as last seen, so OnAppearing can tell when the origin text changed and
        /// copy it to the round-trip return.
        /// </summary>
        private string _origin;
        /// <summary>
        /// Outcome of the latest CalculateRouteAsync request; it starts false, so saving is refused
        /// until one route request has succeeded.
        /// </summary>
        private bool _validRoute;
        /// <summary>
        /// Random GUID string created once per view model and attached to every entry it creates.
        /// </summary>
        private string _token;
        #endregion

        #region Properties
        private ICommand _addNewDestinationCommand;
        private ICommand _saveMileageRouteCommand;
        private ICommand _trashClickedCommand;
        private ICommand _reverseClickedCommand;
        private ICommand _roundtripCommand;
        private Mileage _mileageExpense;
        private ObservableCollection<AddressInfo> _googleMapsPlaces;
        private decimal _distance;
        private string _distanceStr;
        private bool _canAddNewDestination;
        private bool _trashVisible;
        private bool _reverseVisible;
        private bool _roundtripActive;
        private bool _canEdit;

        /// <summary>
        /// DrawPolylineEvent receives the whole decoded route; UpdateCameraPositionEvent fires only
        /// for round trips, with the first and last points of the outbound route.
        /// </summary>
        public delegate void DrawPolylineEventAction(List<Position> positions);
        public delegate void UpdateCameraPositionEventEventAction(Position begin, Position end);

        public event DrawPolylineEventAction DrawPolylineEvent;
        public event UpdateCameraPositionEventEventAction UpdateCameraPositionEvent;

        public ICommand AddNewDestinationCommand
        {
            get => _addNewDestinationCommand;
            set
            {
                if (Equals(_addNewDestinationCommand, value)) return;

                _addNewDestinationCommand = value;
                OnPropertyChanged(nameof(AddNewDestinationCommand));
            }
        }

        public ICommand SaveMileageRouteCommand
        {
            get => _saveMileageRouteCommand;
            set
            {
                if (Equals(_saveMileageRouteCommand, value)) return;

                _saveMileageRouteCommand = value;
                OnPropertyChanged(nameof(SaveMileageRouteCommand));
            }
        }

        public ICommand TrashClickedCommand
        {
            get => _trashClickedCommand;
            set
            {
                if (Equals(_trashClickedCommand, value)) return;

                _trashClickedCommand = value;
                OnPropertyChanged(nameof(TrashClickedCommand));
            }
        }

        public ICommand ReverseClickedCommand
        {
            get => _reverseClickedCommand;
            set
            {
                if (Equals(_reverseClickedCommand, value)) return;

                _reverseClickedCommand = value;
                OnPropertyChanged(nameof(ReverseClickedCommand));
            }
        }

        public ICommand RoundtripCommand
        {
            get => _roundtripCommand;
            set
            {
                if (Equals(_roundtripCommand, value)) return;

                _roundtripCommand = value;
                OnPropertyChanged(nameof(RoundtripCommand));
            }
        }

        public Mileage MileageExpense
        {
            get => _mileageExpense;
            set
            {
                if (Equals(_mileageExpense, value)) return;

                _mileageExpense = value;
                OnPropertyChanged(nameof(MileageExpense));
            }
        }

        public ObservableCollection<AddressInfo> GoogleMapsPlaces
        {
            get => _googleMapsPlaces;
            set
            {
                if (Equals(GoogleMapsPlaces, value)) return;

                _googleMapsPlaces = value;
                OnPropertyChanged(nameof(GoogleMapsPlaces));
            }
        }

        public decimal Distance
        {
            get => _distance;
            set
            {
                if (Equals(_distance, value)) return;

                _distance = value;
                OnPropertyChanged(nameof(Distance));
            }
        }

        public string DistanceStr
        {
            get => _distanceStr;
            set
            {
                if (Equals(_distanceStr, value)) return;

                _distanceStr = value;
                OnPropertyChanged(nameof(DistanceStr));
            }
        }

        public bool CanAddNewDestination
        {
            get => _canAddNewDestination;
            set
            {
                if (_canAddNewDestination == value)
                    return;

                _canAddNewDestination = value;
                OnPropertyChanged(nameof(CanAddNewDestination));
            }
        }

        public bool TrashVisible
        {
            get => _trashVisible;
            set
            {
                if (_trashVisible == value)
                    return;

                _trashVisible = value;
                OnPropertyChanged(nameof(TrashVisible));
            }
        }

        public bool ReverseVisible
        {
            get => _reverseVisible;
            set
            {
                if (_reverseVisible == value)
                    return;

                _reverseVisible = value;
                OnPropertyChanged(nameof(ReverseVisible));
            }
        }

        public bool RoundtripActive
        {
            get => _roundtripActive;
            set
            {
                if (_roundtripActive == value)
                    return;

                _roundtripActive = value;
                OnPropertyChanged(nameof(RoundtripActive));
            }
        }

        public bool CanEdit
        {
            get => _canEdit;
            set
            {
                if (_canEdit == value)
                    return;

                _canEdit = value;
                OnPropertyChanged(nameof(CanEdit));
            }
        }
        #endregion

        /// <summary>
        /// The token is created here, before Initialize runs, so every entry LoadData builds
        /// carries it; CanEdit starts true so controls stay usable until a report is found to be
        /// exported.
        /// </summary>
        public GoogleMapsViewModel(IProfileManager profileManager, IGoogleMapsService googleMapsService, IReportManager reportManager) : base(profileManager)
        {
            _googleMapsService = googleMapsService;
            _reportManager = reportManager;

            GoogleMapsPlaces = new ObservableCollection<AddressInfo>();
            TrashVisible = false;
            CanEdit = true;

            AddNewDestinationCommand = new Command(AddNewDestinationEntry);
            SaveMileageRouteCommand = new Command(SaveMileageRoute);
            TrashClickedCommand = new Command(TrashClicked);
            ReverseClickedCommand = new Command(ReverseClicked);
            RoundtripCommand = new Command(RoundtripClicked);

            CreateGoogleMapsAutocompleteToken();
        }

        /// <summary>
        /// Expects a non-null expense, since LoadData reads its ReportId even when no itinerary
        /// exists.
        /// </summary>
        public void Initialize(Mileage mileageExpense)
        {
            MileageExpense = mileageExpense;
            LoadData();
        }

        public async void LoadData()
        {
            // The unit is fixed once per load; later profile changes don't affect this page's
            // distances.
            _distanceUnitText = (_profileManager.GetActiveProfile().Miles) ? MILES_TEXT : KILOMETERS_TEXT;

            var itinerary = MileageExpense?.MileageItinerary;

            // Stored stops are added in enumeration order, keeping their saved Order values, and
            // are marked valid.
            if (itinerary != null && itinerary.Any())
            {
                foreach (var stop in itinerary)
                {
                    GoogleMapsPlaces.Add(new AddressInfo
                    {
                        Address = stop.Location,
                        Order = stop.Order,
                        IsValid = true,
                        Token = _token
                    });
                }

                // Requests the stored route again to rebuild the exact text the last save wrote,
                // in the same format as SaveMileageRoute; for example stops A and B with legs of
                // 2100 m and 3200 m in kilometers give "A - B 5.3 km.".
                var places = GoogleMapsPlaces.Select(x => x.Address).ToList();
                string previousComment = null;
                try
                {
                    // LoadData is async void, so everything after this await can finish after the
                    // caller has already returned.
                    previousComment = await GetPreviousRouteComment(places);
                }
                catch (Exception)
                {
                    // The earlier text cannot be rebuilt, so saving appends instead of replacing.
                }

                _previousComment = previousComment;

                // Equal first and last stored addresses mean a saved round trip; the last entry is
                // blocked so it isn't edited apart from the origin.
                if (places.First() == places.Last())
                {
                    RoundtripActive = true;
                    GoogleMapsPlaces.Last().IsBlocked = true;
                }
            }
            else
            {
                // With no stored itinerary the page starts with two placeholder entries, Order 1
                // and 2, which ValidatePlaces counts as unfilled.
                GoogleMapsPlaces.Add(new AddressInfo { Address = LiteralsHelper.GetLiteral("MileageMapPage_Origin"), Order = 1, IsValid = true, Token = _token });
                GoogleMapsPlaces.Add(new AddressInfo { Address = LiteralsHelper.GetLiteral("MileageMapPage_Destination"), Order = 2, IsValid = true, Token = _token });
            }

            // Baseline for the origin-change check in OnAppearing.
            _origin = GoogleMapsPlaces.First().Address;

            // Editing is turned off only when the linked report exists and is exported; a missing
            // report leaves it editable, and the controls pick this up the next time
            // UpdateVisibilityOptions runs.
            if (MileageExpense.ReportId != null)
            {
                Report report = _reportManager.GetReport(MileageExpense.ReportId.Value);

                CanEdit = report == null || report.State != ReportStateEnum.Exported;
            }
        }

        /// <summary>
        /// Copies a changed origin onto the round-trip return, recalculates the route when every
        /// entry is filled, and refreshes the controls and list binding.
        /// </summary>
        public override void OnAppearing()
        {
            if (GoogleMapsPlaces != null && GoogleMapsPlaces.Any())
            {
                // Was visible before navigation and address changed
                string origin = GoogleMapsPlaces.First().Address;
                if (RoundtripActive && origin != _origin)
                {
                    GoogleMapsPlaces.Last().Address = origin;
                    _origin = origin;
                }

                // Passing false checks entries without flagging placeholders as errors; they are
                // only styled invalid when saving.
                if (ValidatePlaces(false))
                    CalculateRouteAsync();
                UpdateItinerary();
            }
        }

        /// <summary>
        /// Appends a placeholder destination, placing it before the round-trip return when one
        /// exists. Example: a round trip A(1), B(2), A(3) has count 3, so the new entry gets Order
        /// 3, the return becomes 4, and the list reads A, B, new, A; without a round trip, A(1),
        /// B(2) just gains new(3).
        /// </summary>
        private void AddNewDestinationEntry()
        {
            int count = GoogleMapsPlaces.Count;
            if (count < MAX_LOCATIONS && count >= MIN_LOCATIONS)
            {
                var newAddress = new AddressInfo { Address = LiteralsHelper.GetLiteral("MileageMapPage_Destination"), Order = (RoundtripActive) ? count : count + 1, IsValid = true, Token = _token };

                if (RoundtripActive)
                {
                    var destinationRoundTrip = GoogleMapsPlaces.Last();
                    destinationRoundTrip.Order++;

                    GoogleMapsPlaces.Remove(destinationRoundTrip);
                    GoogleMapsPlaces.Add(newAddress);
                    GoogleMapsPlaces.Add(destinationRoundTrip);
                }
                else
                {
                    GoogleMapsPlaces.Add(newAddress);
                }

                UpdateVisibilityOptions();
            }
        }

        /// <summary>
        /// The command parameter is the entry's Order as text; values above the count are clamped
        /// to the last entry, and unparsable values do nothing.
        /// </summary>
        private async void TrashClicked(object sender)
        {
            if (int.TryParse(sender.ToString(), out int order))
            {
                int count = GoogleMapsPlaces.Count();

                order = (order > count) ? count : order;

                if (RoundtripActive)
                {
                    // Removing the origin, or the only stop between origin and return, ends the
                    // round trip; the return is unblocked and stays as an ordinary entry.
                    bool noAddressesBetween = count == MIN_LOCATIONS_WITH_ROUNDTRIP;

                    if (order == 1 || noAddressesBetween)
                    {
                        RoundtripActive = false;
                        GoogleMapsPlaces.Last().IsBlocked = false;
                    }
                }

                // Entries are found by Order, and UpdateOrder then shifts later entries down to
                // keep the numbering contiguous. Example: removing Order 2 of 4 makes 3 and 4 into
                // 2 and 3.
                AddressInfo itemRemoved = GoogleMapsPlaces.FirstOrDefault(x => x.Order == order);

                GoogleMapsPlaces.Remove(itemRemoved);

                UpdateOrder(order);

                UpdateVisibilityOptions();
                UpdateItinerary();

                if (ValidatePlaces(false))
                    await CalculateRouteAsync();
            }
        }

        /// <summary>
        /// Only works with exactly two entries: the origin moves to the end and both are
        /// renumbered, swapping origin and destination.
        /// </summary>
        private void ReverseClicked()
        {
            if (GoogleMapsPlaces.Count == 2)
            {
                AddressInfo origin = GoogleMapsPlaces.First();

                GoogleMapsPlaces.Remove(origin);
                GoogleMapsPlaces.Add(origin);

                GoogleMapsPlaces.First().Order = 1;
                GoogleMapsPlaces.Last().Order = 2;

                UpdateItinerary();

                if (ValidatePlaces(false))
                    CalculateRouteAsync();
            }
        }

        /// <summary>
        /// Acts on RoundtripActive as it already stands: true appends a blocked copy of the first
        /// entry numbered Count+1, and false removes the last entry.
        /// </summary>
        private async void RoundtripClicked()
        {
            if (RoundtripActive)
            {
                var first = GoogleMapsPlaces.First();
                AddressInfo destinationAddress = new AddressInfo
                {
                    Address = first.Address,
                    IsValid = first.IsValid,
                    Order = GoogleMapsPlaces.Count() + 1,
                    IsBlocked = true,
                    Token = _token
                };
                
                GoogleMapsPlaces.Add(destinationAddress);
            }
            else
            {
                AddressInfo last = GoogleMapsPlaces.Last();

                GoogleMapsPlaces.Remove(last);
            }

            UpdateVisibilityOptions();
            if (ValidatePlaces(false))
                await CalculateRouteAsync();
        }

        /// <summary>
        /// Passing true flags unfilled entries as invalid so the view can mark them; if any is
        /// unfilled, the else branch rebinds the list to show that styling.
        /// </summary>
        private async void SaveMileageRoute()
        {
            if (ValidatePlaces(true))
            {
                if (!_validRoute)
                {
                    Toast(LiteralsHelper.GetLiteral("MileageMapPage_ErrorRouteProcessing"));
                    return;
                }
                var places = GoogleMapsPlaces.Select(x => x.Address).ToList();
                // Same format GetPreviousRouteComment rebuilds, so a later edit of this route can
                // find and replace this text in Notes.
                string routeTowns = string.Join(" - ", places) + " " + DistanceStr + ".";

                if (!string.IsNullOrWhiteSpace(MileageExpense.Notes))
                {
                    // Replaces the previous route text where it appears, otherwise appends after
                    // ". ", keeping any notes the user added around it.
                    if (_previousComment != null && MileageExpense.Notes.Contains(_previousComment))
                        MileageExpense.Notes = MileageExpense.Notes.Replace(_previousComment, routeTowns);
                    else
                        MileageExpense.Notes += ". " + routeTowns;
                }
                else
                {
                    MileageExpense.Notes = routeTowns;
                }

                MileageExpense.Ammount = Distance;

                // The saved itinerary is numbered 1..n by list position, not by each entry's
                // Order, and tagged with the expense's ExternalId.
                List<MileageItinerary> itineraries = new List<MileageItinerary>();
                int order = 1;
                foreach (var googleMapsPlace in GoogleMapsPlaces)
                {
                    itineraries.Add(new MileageItinerary { MileageExternalId = MileageExpense.ExternalId, Location = googleMapsPlace.Address, Order = order });
                    order++;
                }

                MileageExpense.MileageItinerary = itineraries;

                await Navigation.PopAsync();
            }
            else
            {
                UpdateItinerary();
            }
        }

        /// <summary>
        /// On any failure it only clears _validRoute and shows a toast, leaving distance, map URL
        /// and drawing unchanged.
        /// </summary>
        private async Task CalculateRouteAsync()
        {
            List<string> places = GoogleMapsPlaces.Select(x => x.Address).ToList();

            GoogleRoute route = new GoogleRoute();
            try
            {
                route = await _googleMapsService.GetRoute(places);
                _validRoute = true;
            }
            catch (Exception)
            {
                _validRoute = false;
                Toast(LiteralsHelper.GetLiteral("MileageMapPage_ErrorRouteProcessing"));
                return;
            }
            GoogleRoute roundTripRoute = new GoogleRoute();
            string latLngCenter;

            // If roundtrip, remove destination to get only the route
            if (RoundtripActive || places.First() == places.Last())
            {
                places.RemoveAt(places.Count - 1);
                try
                {
                    roundTripRoute = await _googleMapsService.GetRoute(places);
                }
                catch (Exception)
                {
                    _validRoute = false;
                    Toast(LiteralsHelper.GetLiteral("MileageMapPage_ErrorRouteProcessing"));
                    return;
                }

                // RemoveAt changed the local list, so the full list is rebuilt before the
                // round-trip check further down.
                places = GoogleMapsPlaces.Select(x => x.Address).ToList();
                latLngCenter = GoogleMapsHelper.GetBoundsCenter(roundTripRoute.Bounds.NorthEast, roundTripRoute.Bounds.SouthWest);
            }
            else
            {
                latLngCenter = GoogleMapsHelper.GetBoundsCenter(route.Bounds.NorthEast, route.Bounds.SouthWest);
            }

            // The map is centered on the outbound route but draws the full route's line.
            MileageExpense.MapUrl = GoogleMapsHelper.GetMapUrl(latLngCenter, route.OverviewPolyline.Points);

            // Distance is the sum of every leg of the full route, so for a round trip it includes
            // the way back.
            List<int> distances = route.Legs.Select(x => x.Distance.Value).ToList();
            Distance = GetDistance(distances);
            DistanceStr = GetDistanceStr(Distance);

            List<Position> positions = GoogleMapsHelper.Decode(route.OverviewPolyline.Points).ToList();

            // Draw complete route
            DrawPolylineEvent?.Invoke(positions);

            if (RoundtripActive || places.First() == places.Last())
            {
                // Use the outbound route to center the map
                positions = GoogleMapsHelper.Decode(roundTripRoute.OverviewPolyline.Points).ToList();
                UpdateCameraPositionEvent?.Invoke(positions.First(), positions.Last());
            }
        }

        /// <summary>
        /// Resets every entry to valid, then counts entries that are blank or still hold the origin
        /// or destination literal as unfilled; _validLocations ends as the total minus unfilled,
        /// and the result is true only when none is unfilled.
        /// </summary>
        private bool ValidatePlaces(bool updateStyle)
        {
            bool validPlaces = true;
            _validLocations = GoogleMapsPlaces.Count();
            if (GoogleMapsPlaces != null)
            {
                foreach (var googleMapsPlace in GoogleMapsPlaces)
                {
                    googleMapsPlace.IsValid = true;
                    if (googleMapsPlace.Address == LiteralsHelper.GetLiteral("MileageMapPage_Origin") || 
                        googleMapsPlace.Address == LiteralsHelper.GetLiteral("MileageMapPage_Destination") ||
                        string.IsNullOrWhiteSpace(googleMapsPlace.Address))
                    {
                        if (updateStyle)
                        {
                            googleMapsPlace.IsValid = false;
                        }
                        _validLocations--;
                        validPlaces = false;
                    }
                }
            }

            return validPlaces;
        }

        /// <summary>
        /// Sums leg meters, converts with double division, then rounds to two decimals; for example
        /// 3200 m + 4550 m in kilometers gives 7.75.
        /// </summary>
        private decimal GetDistance(List<int> distances)
        {
            if (_distanceUnitText == MILES_TEXT)
                return Math.Round((decimal)(distances.Sum(x => x) / METERS_IN_A_MILE), 2);
            else
                return Math.Round((decimal)(distances.Sum(x => x) / METERS_IN_A_KILOMETER), 2);
        }

        /// <summary>
        /// Uses the decimal's default formatting, so the decimal separator follows the current
        /// culture.
        /// </summary>
        private string GetDistanceStr(decimal distance)
        {
            return distance + " " + _distanceUnitText;
        }

        /// <summary>
        /// Exceptions from the route request are not caught here; LoadData handles them by leaving
        /// _previousComment null.
        /// </summary>
        private async Task<string> GetPreviousRouteComment(List<string> places)
        {
            GoogleRoute route = await _googleMapsService.GetRoute(places);
            List<int> distances = route.Legs.Select(x => x.Distance.Value).ToList();
            decimal distance = GetDistance(distances);
            string distanceStr = GetDistanceStr(distance);
            return string.Join(" - ", places) + " " + distanceStr + ".";
        }

        /// <summary>
        /// Assigning a new collection with the same entries raises a change for GoogleMapsPlaces,
        /// so bindings re-read the whole list along with any in-place changes to entries.
        /// </summary>
        private void UpdateItinerary()
        {
            UpdateVisibilityOptions();
            GoogleMapsPlaces = new ObservableCollection<AddressInfo>(GoogleMapsPlaces);
        }

        private void UpdateOrder(int orderRemoved)
        {
            foreach (var googleMapsPlace in GoogleMapsPlaces)
            {
                if (orderRemoved < googleMapsPlace.Order)
                    googleMapsPlace.Order--;
            }
        }

        /// <summary>
        /// All three controls are off when editing is disabled. Adding needs fewer than 10 entries
        /// and at least 2 filled ones from the last validation, trash shows above 2 entries, and
        /// reverse shows only at exactly 2.
        /// </summary>
        private void UpdateVisibilityOptions()
        {
            int numberOfPlaces = GoogleMapsPlaces.Count;

            CanAddNewDestination = CanEdit && numberOfPlaces < MAX_LOCATIONS && _validLocations >= MIN_LOCATIONS;
            TrashVisible = CanEdit && numberOfPlaces > MIN_LOCATIONS;
            ReverseVisible = CanEdit && numberOfPlaces == MIN_LOCATIONS;
        }
        
        private void CreateGoogleMapsAutocompleteToken()
        {
            Guid newGoogleMapsToken = Guid.NewGuid();
            _token = newGoogleMapsToken.ToString();
        }
    }
}
