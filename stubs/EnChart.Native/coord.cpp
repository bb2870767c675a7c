/* Part of the plain stand-in for the maker's native chart engine EnChart.Native: IEncCoord_, handed on to GeographicLib. */
#include "stand_in.h"
#include <GeographicLib/GARS.hpp>
#include <GeographicLib/Geodesic.hpp>
#include <GeographicLib/Georef.hpp>
#include <GeographicLib/LocalCartesian.hpp>
#include <GeographicLib/MGRS.hpp>
#include <GeographicLib/UTMUPS.hpp>
#include <cctype>
#include <exception>

using namespace GeographicLib;

namespace {

const double R = 6378137.0;   /* Web Mercator sphere */
const double DEG = M_PI / 180.0;

/* NUL-terminated into buf; false if it doesn't fit */
bool PutText(const std::string& s, char* buf, int32_t len) {
    if (!buf || len <= 0 || (size_t)len <= s.size()) return false;
    std::memcpy(buf, s.c_str(), s.size() + 1);
    return true;
}

} // namespace

/* every conversion: GeographicLib's exceptions become 0 + SetError(__func__, 2, what()) */
#define TRY try {
#define CATCH } catch (const std::exception& ex) { SetError(__func__, 2, ex.what()); return 0; }
#define PUT(s, buf, len) \
    do { if (!PutText(s, buf, len)) { SetError(__func__, 2, "buffer too small"); return 0; } } while (0)

int16_t IEncCoord_UTMZone(void* handle, double lon, double lat) {
    (void)handle;
    TRY
        return (int16_t)UTMUPS::StandardZone(lat, lon);
    CATCH
}

int16_t IEncCoord_LL2UTM(void* handle, double lon, double lat, int32_t* zone, int16_t* f_northp, double* easting, double* northing) {
    (void)handle;
    TRY
        int z; bool north; double x, y;
        UTMUPS::Forward(lat, lon, z, north, x, y);
        *zone = z; *f_northp = north ? 1 : 0; *easting = x; *northing = y;
        return 1;
    CATCH
}

int16_t IEncCoord_UTM2LL(void* handle, int32_t zone, int16_t f_northp, double easting, double northing, double* lon, double* lat) {
    (void)handle;
    TRY
        double la, lo;
        UTMUPS::Reverse(zone, f_northp != 0, easting, northing, la, lo);
        *lon = lo; *lat = la;
        return 1;
    CATCH
}

int16_t IEncCoord_LL2MGRS(void* handle, double lon, double lat, int32_t precision, char* mgrs, int32_t mgrs_len) {
    (void)handle;
    TRY
        int z; bool north; double x, y;
        std::string s;
        UTMUPS::Forward(lat, lon, z, north, x, y);
        MGRS::Forward(z, north, x, y, lat, precision, s);
        PUT(s, mgrs, mgrs_len);
        return 1;
    CATCH
}

int16_t IEncCoord_MGRS2LL(void* handle, const char* mgrs, double* lon, double* lat) {
    (void)handle;
    TRY
        int z, prec; bool north; double x, y, la, lo;
        MGRS::Reverse(Str(mgrs), z, north, x, y, prec);
        UTMUPS::Reverse(z, north, x, y, la, lo);
        *lon = lo; *lat = la;
        return 1;
    CATCH
}

/* zone, hemisphere, the south-west corner of the square named within its 100 km block (whole metres) and the block letters */
int16_t IEncCoord_MgrsDecode(void* handle, const char* mgrs, int32_t* zone, int16_t* f_northp, int64_t* easting, int64_t* northing, uint8_t* block_e, uint8_t* block_n) {
    (void)handle;
    TRY
        std::string s = Str(mgrs);
        int z, prec; bool north; double x, y;
        MGRS::Reverse(s, z, north, x, y, prec, false);
        size_t i = s.find_first_not_of(" \t");
        while (i < s.size() && std::isdigit((unsigned char)s[i])) ++i;  /* zone digits (none for UPS) */
        ++i;                                                            /* latitude band / UPS letter */
        bool block = prec >= 0 && i + 1 < s.size();
        *zone = z; *f_northp = north ? 1 : 0;
        *easting = (int64_t)std::floor(x) % 100000; *northing = (int64_t)std::floor(y) % 100000;
        *block_e = block ? (uint8_t)std::toupper((unsigned char)s[i]) : 0;
        *block_n = block ? (uint8_t)std::toupper((unsigned char)s[i + 1]) : 0;
        return 1;
    CATCH
}

int16_t IEncCoord_UTM2MGRS(void* handle, int32_t zone, int16_t f_northp, double easting, double northing, int32_t precision, char* mgrs, int32_t mgrs_len) {
    (void)handle;
    TRY
        std::string s;
        MGRS::Forward(zone, f_northp != 0, easting, northing, precision, s);
        PUT(s, mgrs, mgrs_len);
        return 1;
    CATCH
}

int16_t IEncCoord_MGRS2UTM(void* handle, const char* mgrs, int32_t* zone, int16_t* f_northp, double* easting, double* northing) {
    (void)handle;
    TRY
        int z, prec; bool north; double x, y;
        MGRS::Reverse(Str(mgrs), z, north, x, y, prec);
        *zone = z; *f_northp = north ? 1 : 0; *easting = x; *northing = y;
        return 1;
    CATCH
}

int16_t IEncCoord_Georef2LL(void* handle, const char* georef, double* lon, double* lat, int32_t* precision) {
    (void)handle;
    TRY
        double la, lo; int prec;
        Georef::Reverse(Str(georef), la, lo, prec);
        *lon = lo; *lat = la; *precision = prec;
        return 1;
    CATCH
}

int16_t IEncCoord_LL2Georef(void* handle, double lon, double lat, int32_t precision, char* georef, int32_t georef_len) {
    (void)handle;
    TRY
        std::string s;
        Georef::Forward(lat, lon, precision, s);
        PUT(s, georef, georef_len);
        return 1;
    CATCH
}

int16_t IEncCoord_LL2GARS(void* handle, double lon, double lat, int32_t precision, char* gars, int32_t gars_len) {
    (void)handle;
    TRY
        std::string s;
        GARS::Forward(lat, lon, precision, s);
        PUT(s, gars, gars_len);
        return 1;
    CATCH
}

int16_t IEncCoord_GARS2LL(void* handle, const char* gars, double* lon, double* lat, int32_t* precision) {
    (void)handle;
    TRY
        double la, lo; int prec;
        GARS::Reverse(Str(gars), la, lo, prec);
        *lon = lo; *lat = la; *precision = prec;
        return 1;
    CATCH
}

int16_t IEncCoord_LL2CCG(void* handle, double dlrp_lon, double dlrp_lat, double dlrp_h, double lon, double lat, double h, double* east_m, double* north_m, double* up_m) {
    (void)handle;
    TRY
        LocalCartesian lc(dlrp_lat, dlrp_lon, dlrp_h);
        lc.Forward(lat, lon, h, *east_m, *north_m, *up_m);
        return 1;
    CATCH
}

int16_t IEncCoord_CCG2LL(void* handle, double dlrp_lon, double dlrp_lat, double dlrp_h, double east_m, double north_m, double up_m, double* lon, double* lat, double* h) {
    (void)handle;
    TRY
        LocalCartesian lc(dlrp_lat, dlrp_lon, dlrp_h);
        lc.Reverse(east_m, north_m, up_m, *lat, *lon, *h);
        return 1;
    CATCH
}

int16_t IEncCoord_LL2BD(void* handle, double lon1, double lat1, double lon2, double lat2, double* bearing, double* dist) {
    (void)handle;
    TRY
        double s12, azi1, azi2;
        Geodesic::WGS84().Inverse(lat1, lon1, lat2, lon2, s12, azi1, azi2);
        double b = std::fmod(azi1, 360.0);
        if (b < 0) b += 360.0;
        if (b >= 360.0) b -= 360.0;
        *bearing = b; *dist = s12;
        return 1;
    CATCH
}

int16_t IEncCoord_BD2LL(void* handle, double lon1, double lat1, double bearing, double distance, double* lon2, double* lat2) {
    (void)handle;
    TRY
        double la, lo;
        Geodesic::WGS84().Direct(lat1, lon1, bearing, distance, la, lo);
        *lon2 = lo; *lat2 = la;
        return 1;
    CATCH
}

/* Web Mercator is a plain formula: GeographicLib has none */
int16_t IEncCoord_LL2WebMercator(void* handle, double lon, double lat, double* x, double* y) {
    (void)handle;
    double yy = R * std::log(std::tan(M_PI / 4 + lat * DEG / 2));
    if (!std::isfinite(yy) || std::fabs(lat) >= 90) { SetError(__func__, 2, "latitude out of range"); return 0; }
    *x = R * lon * DEG;
    *y = yy;
    return 1;
}

int16_t IEncCoord_WebMercator2LL(void* handle, double x, double y, double* lon, double* lat) {
    (void)handle;
    *lon = x / R / DEG;
    *lat = (2 * std::atan(std::exp(y / R)) - M_PI / 2) / DEG;
    return 1;
}
