// Part of the plain stand-in for the maker's native chart engine EnChart.Native: last error, error callback, handle registry, lock.
#include "stand_in.h"

namespace {
struct LastError { bool has = false; uint32_t code = 0; std::string message, func; };
thread_local LastError last;
std::atomic<NativeErrorCallbackFn> errorCallback{nullptr};
/* handle -> kinds: a chart and its settings share one address (Settings is Chart's first member) */
std::map<void*, unsigned>& Handles() { static std::map<void*, unsigned> m; return m; }
unsigned Bit(Kind k) { return 1u << static_cast<unsigned>(k); }
}

void SetError(const char* func, uint32_t code, const std::string& message) {
    last.has = true;
    last.code = code;
    last.message = message;
    last.func = func ? func : "";
    if (NativeErrorCallbackFn cb = errorCallback.load()) {
        std::string f = last.func, m = last.message;   /* the callback may set another error */
        cb(f.c_str(), code, m.c_str());
    }
}

void ClearError() { last = LastError{}; }

std::recursive_mutex& Lock() { static std::recursive_mutex m; return m; }

void Register(void* h, Kind k) { LOCK; if (h) Handles()[h] |= Bit(k); }
void Unregister(void* h) { LOCK; Handles().erase(h); }   /* every kind at that address */
bool IsLive(void* h, Kind k) {
    LOCK;
    auto it = Handles().find(h);
    return h && it != Handles().end() && (it->second & Bit(k));
}

extern "C" {
ENC_API void EnChart_SetNativeErrorCallback(NativeErrorCallbackFn callback) { errorCallback.store(callback); }
ENC_API bool EnChart_HasNativeError(void) { return last.has; }
ENC_API uint32_t EnChart_GetLastNativeErrorCode(void) { return last.code; }
ENC_API const char* EnChart_GetLastNativeErrorMessage(void) { return last.message.c_str(); }
ENC_API const char* EnChart_GetLastNativeErrorFuncName(void) { return last.func.c_str(); }
ENC_API void EnChart_ClearNativeError(void) { ClearError(); }
}
