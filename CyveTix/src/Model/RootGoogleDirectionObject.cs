/*
 * The maps directions answer: each route's overview_polyline.points is an encoded polyline.
 */
using System.Collections.Generic;

namespace CyveTix.Model
{
    public class RootGoogleDirectionObject
    {
        public List<Route> routes { get; set; }
    }

    public class Route
    {
        public OverviewPolyline overview_polyline { get; set; }
    }

    public class OverviewPolyline
    {
        public string points { get; set; }
    }
}
