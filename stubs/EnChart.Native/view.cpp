// Part of the plain stand-in for the maker's native chart engine EnChart.Native: the pixel <-> lon/lat view mapping and units.
#include "stand_in.h"
#include <algorithm>
#include <GeographicLib/Geodesic.hpp>

namespace {
const double PI = 3.14159265358979323846;
const double M_PER_DEG = 6378137.0 * PI / 180.0;   /* equatorial metres per degree */
double EastScale(const Settings& s) { return std::max(std::cos(s.lat * PI / 180.0), 1e-9) * M_PER_DEG; }
}

double MetresPerPixel(const Settings& s) { return s.scale * 0.00028; }

/* north up, x right = east, y down = south, then turned so that bearing `rot` points up */
void LL2XY(const Settings& s, double lon, double lat, double& x, double& y) {
    double mpp = MetresPerPixel(s);
    double ux = (lon - s.lon) * EastScale(s) / mpp;
    double uy = -(lat - s.lat) * M_PER_DEG / mpp;
    double r = -s.rot * PI / 180.0, c = std::cos(r), n = std::sin(r);
    x = s.width / 2.0 + ux * c - uy * n;
    y = s.height / 2.0 + ux * n + uy * c;
}

void XY2LL(const Settings& s, double x, double y, double& lon, double& lat) {
    double mpp = MetresPerPixel(s);
    double dx = x - s.width / 2.0, dy = y - s.height / 2.0;
    double r = -s.rot * PI / 180.0, c = std::cos(r), n = std::sin(r);
    double ux = dx * c + dy * n, uy = -dx * n + dy * c;
    lon = s.lon + ux * mpp / EastScale(s);
    lat = s.lat - uy * mpp / M_PER_DEG;
}

double ToMetres(double value, int16_t unit) {
    switch (unit) {
    case 1: return value * 1000.0;      /* Km */
    case 2: return value * 1852.0;      /* NM */
    case 3: return value * 0.1;         /* DM */
    case 4: return value * 1609.344;    /* MI */
    case 5: case 6: return value * 0.9144; /* YD, YDs */
    default: return value;              /* M, Pixel (no view here) */
    }
}

void Destination(double lon, double lat, double bearing, double metres, double& lon2, double& lat2) {
    GeographicLib::Geodesic::WGS84().Direct(lat, lon, bearing, metres, lat2, lon2);
}

void BearingDistanceOf(double lon1, double lat1, double lon2, double lat2, double& bearing, double& metres) {
    double azi2 = 0;
    GeographicLib::Geodesic::WGS84().Inverse(lat1, lon1, lat2, lon2, metres, bearing, azi2);
    if (bearing < 0) bearing += 360.0;
}
