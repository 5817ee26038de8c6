// Stand-in for the Swarm engine's native solver library (sparrow), which 013's SwarmProxy loads and binds.
// It is not the real solver: it exports the functions SwarmProxy binds, reads the input that the Swarm
// solvers send (the SwarmInput JSON, or SwarmInputV2 with it under "instance"), keeps each item that a hint
// freezes where the hint puts it, and places the others by plain packing of bounding boxes around them inside
// the strip (fixed height "strip_height", growing width); hints that do not freeze are not used.
// It reports the solution as the JSON that 013's parsers read (Parsers/Structs: Solution, SolutionResult,
// CollisionStatus) through the solution callback, with the density and strip width the callback carries.
// Built from source by SwarmSolver.targets; the program finds it beside itself (SwarmNestingSolverBase).
#include <algorithm>
#include <atomic>
#include <chrono>
#include <cmath>
#include <cstdint>
#include <cstdio>
#include <cstdlib>
#include <cstring>
#include <mutex>
#include <sstream>
#include <string>
#include <vector>

#if defined(_WIN32)
#define SPARROW_API extern "C" __declspec(dllexport)
#else
#define SPARROW_API extern "C" __attribute__((visibility("default")))
#endif

// ---- The structures the proxy passes (field order and sizes as in SolverResource.cs) ----
struct CSparrowAbiInfo { uint32_t abi_version, sparrow_config_size, structure_config_size, feature_flags; };

// Only min_item_separation is read; the other sections are kept as blocks of their 4-byte fields.
struct CSparrowConfig {
    uint64_t rng_seed;
    float poly_simpl_tolerance, min_item_separation, narrow_concavity_cutoff_dist, narrow_concavity_cutoff_area;
    float lbf_x_multiplier, lbf_y_multiplier;
    int32_t exploration[25], compression[16], polish[16], lbf_raster[5];
    int32_t allow_180_rotation;
    float tilt_range_deg;
    int32_t structure_first[30], callback_options[2], initial_placement[17], width_relief[6], shrink_feedback[2];
    int32_t escape[9], nfp_lbf[7], fabric_tolerance[1], nfp_integration[5], nfp_lbf_tuning[4], nfp_strategy[12];
    int32_t lp_solver[4], nfp_strategy2[4], refplace[4], lbf_order[4], hole_first[4], reclaim[8];
};
static_assert(sizeof(CSparrowConfig) == 784, "CSparrowConfig must match SolverResource.cs");

struct CPlacedHint { int32_t ItemId, IsFreeze; float TrX, TrY, RotAngleInRad, StripeIntervalY, StripeIntervalX; };
struct CCollisionStatus { size_t ItemId; uint8_t Collision; };
struct CItemBounds { int32_t ItemId; float MinX, MinY, MaxX, MaxY; };

typedef void (*SolutionCallback)(int report_type, float strip_width, float density, const char* solution_json, void* user_data);
typedef void (*LogCallback)(int level, const char* message, size_t user_data);

enum ReportType { ExplFeas = 0, ExplInfeas = 1, ExplImproving = 2, CmprFeas = 3, Final = 4 };
enum ErrorCode { Ok = 0, BadJson = 1, BadInstance = 2, ItemDoesNotFit = 3, BadHandle = 4 };

// ---- The instance, the placement and the solver handle ----
struct Pt { double x, y; };

struct Item {
    long long id;
    std::vector<double> orientations;  // radians
    std::vector<Pt> outline;           // every outer point
    double area;
    double rot = 0, w = 0, h = 0, minx = 0, miny = 0;  // the chosen orientation and its box
    bool frozen = false;
    double tx = 0, ty = 0;  // the translation of a frozen item
};

struct Placement { long long id; double rot, tx, ty, x, y, w, h; };

struct Solver {
    std::vector<Item> items;  // one per demanded copy
    double strip_height = 0, separation = 0, strip_width = 0, density = 0;
    std::vector<Placement> placed;
    SolutionCallback callback = nullptr;
    void* user_data = nullptr;
    int emit_json = 1;
    std::atomic<int> stop{0};
    std::mutex run;
    std::chrono::steady_clock::time_point start = std::chrono::steady_clock::now();
};

namespace {

// ---- A small JSON reader ----
struct Json {
    enum Type { Null, Bool, Num, Str, Arr, Obj } type = Null;
    double num = 0;
    std::string str;
    std::vector<Json> arr;
    std::vector<std::pair<std::string, Json>> obj;
    const Json* get(const char* key) const {
        for (auto& kv : obj) if (kv.first == key) return &kv.second;
        return nullptr;
    }
};

struct JsonReader {
    const char* p;
    bool ok = true;
    void ws() { while (*p == ' ' || *p == '\n' || *p == '\r' || *p == '\t') ++p; }
    bool lit(const char* w) { size_t n = strlen(w); if (strncmp(p, w, n)) return ok = false; p += n; return true; }
    std::string string() {
        std::string s;
        ++p;
        while (ok && *p != '"') {
            if (!*p) { ok = false; break; }
            char c = *p++;
            if (c != '\\') { s += c; continue; }
            c = *p++;
            switch (c) {
            case 'b': s += '\b'; break; case 'f': s += '\f'; break; case 'n': s += '\n'; break;
            case 'r': s += '\r'; break; case 't': s += '\t'; break;
            case 'u': {
                unsigned u = (unsigned)strtoul(std::string(p, 4).c_str(), nullptr, 16);
                p += 4;
                if (u < 0x80) s += (char)u;
                else if (u < 0x800) { s += (char)(0xC0 | (u >> 6)); s += (char)(0x80 | (u & 0x3F)); }
                else { s += (char)(0xE0 | (u >> 12)); s += (char)(0x80 | ((u >> 6) & 0x3F)); s += (char)(0x80 | (u & 0x3F)); }
                break;
            }
            default: s += c;
            }
        }
        if (ok) ++p;
        return s;
    }
    Json value() {
        Json v;
        ws();
        if (*p == '{') {
            v.type = Json::Obj; ++p; ws();
            if (*p == '}') { ++p; return v; }
            while (ok) {
                ws();
                if (*p != '"') { ok = false; break; }
                std::string k = string(); ws();
                if (*p++ != ':') { ok = false; break; }
                v.obj.emplace_back(k, value()); ws();
                if (*p == ',') { ++p; continue; }
                if (*p++ != '}') ok = false;
                break;
            }
        } else if (*p == '[') {
            v.type = Json::Arr; ++p; ws();
            if (*p == ']') { ++p; return v; }
            while (ok) {
                v.arr.push_back(value()); ws();
                if (*p == ',') { ++p; continue; }
                if (*p++ != ']') ok = false;
                break;
            }
        } else if (*p == '"') { v.type = Json::Str; v.str = string(); }
        else if (*p == 't') { v.type = Json::Bool; v.num = 1; lit("true"); }
        else if (*p == 'f') { v.type = Json::Bool; lit("false"); }
        else if (*p == 'n') { lit("null"); }
        else {
            char* e;
            v.type = Json::Num; v.num = strtod(p, &e);
            if (e == p) ok = false;
            p = e;
        }
        return v;
    }
};

std::mutex error_lock;
int last_error_code = Ok;
std::string last_error_message;
std::atomic<float> shrink_step{0.0f};
LogCallback log_callback = nullptr;
size_t log_user_data = 0;
int log_max_level = -1;

void set_error(int code, const std::string& message) {
    std::lock_guard<std::mutex> g(error_lock);
    last_error_code = code;
    last_error_message = message;
}

void emit_log(int level, const std::string& message) {
    if (log_callback && level <= log_max_level) log_callback(level, message.c_str(), log_user_data);
}

char* copy(const std::string& s) {
    char* r = (char*)malloc(s.size() + 1);
    memcpy(r, s.c_str(), s.size() + 1);
    return r;
}

double ring_area(const std::vector<Pt>& r) {
    double a = 0;
    for (size_t i = 0; i < r.size(); ++i) {
        const Pt& p = r[i]; const Pt& q = r[(i + 1) % r.size()];
        a += p.x * q.y - q.x * p.y;
    }
    return std::fabs(a) / 2;
}

bool read_ring(const Json* j, std::vector<Pt>& ring) {
    if (!j || j->type != Json::Arr) return false;
    for (auto& pt : j->arr) {
        if (pt.type != Json::Arr || pt.arr.size() < 2) return false;
        ring.push_back({pt.arr[0].num, pt.arr[1].num});
    }
    return ring.size() >= 3;
}

// Outer points and area of a polygon with holes ({"outer": [...], "inner": [[...], ...]}).
bool read_polygon(const Json* j, Item& item) {
    std::vector<Pt> outer;
    if (!j || !read_ring(j->get("outer"), outer)) return false;
    item.area += ring_area(outer);
    if (const Json* inner = j->get("inner"))
        for (auto& hole : inner->arr) { std::vector<Pt> r; if (read_ring(&hole, r)) item.area -= ring_area(r); }
    item.outline.insert(item.outline.end(), outer.begin(), outer.end());
    return true;
}

bool read_shape(const Json* shape, Item& item) {
    const Json* type = shape ? shape->get("type") : nullptr;
    const Json* data = shape ? shape->get("data") : nullptr;
    if (!type || !data) return false;
    if (type->str == "SimplePolygonShape") {
        if (!read_ring(data, item.outline)) return false;
        item.area = ring_area(item.outline);
    } else if (type->str == "RectangleShape") {
        const Json *x = data->get("x_min"), *y = data->get("y_min"), *w = data->get("width"), *h = data->get("height");
        if (!x || !y || !w || !h) return false;
        item.outline = {{x->num, y->num}, {x->num + w->num, y->num}, {x->num + w->num, y->num + h->num}, {x->num, y->num + h->num}};
        item.area = w->num * h->num;
    } else if (type->str == "PolygonShape") {
        return read_polygon(data, item);
    } else if (type->str == "MultipolygonShape") {
        for (auto& poly : data->arr) if (!read_polygon(&poly, item)) return false;
        return !item.outline.empty();
    } else {
        return false;
    }
    return true;
}

// Box of the outline turned by rot (radians) about the origin, as the solution's transformation turns it.
void turned_box(const Item& item, double rot, double& minx, double& miny, double& maxx, double& maxy) {
    double c = std::cos(rot), s = std::sin(rot);
    minx = miny = INFINITY; maxx = maxy = -INFINITY;
    for (auto& p : item.outline) {
        double x = p.x * c - p.y * s, y = p.x * s + p.y * c;
        minx = std::min(minx, x); maxx = std::max(maxx, x);
        miny = std::min(miny, y); maxy = std::max(maxy, y);
    }
}

Solver* create(const char* json, const CSparrowConfig* config) {
    if (!json) { set_error(BadJson, "no input"); return nullptr; }
    JsonReader reader{json};
    Json root = reader.value();
    if (!reader.ok || root.type != Json::Obj) { set_error(BadJson, "the input is not valid JSON"); return nullptr; }
    const Json* instance = root.get("instance") ? root.get("instance") : &root;
    const Json* items = instance->get("items");
    const Json* height = instance->get("strip_height");
    if (!items || items->type != Json::Arr || !height || height->num <= 0) {
        set_error(BadInstance, "the input needs items and a positive strip_height");
        return nullptr;
    }
    Solver* solver = new Solver();
    solver->strip_height = height->num;
    solver->separation = config ? std::max(0.0f, config->min_item_separation) : 0.0;
    for (auto& j : items->arr) {
        Item item{};
        const Json* id = j.get("id");
        const Json* demand = j.get("demand");
        if (!id || !read_shape(j.get("shape"), item)) {
            set_error(BadInstance, "an item has no id or no readable shape");
            delete solver;
            return nullptr;
        }
        item.id = (long long)id->num;
        if (const Json* o = j.get("allowed_orientations")) for (auto& a : o->arr) item.orientations.push_back(a.num);
        if (item.orientations.empty()) item.orientations.push_back(0.0);
        // The narrowest orientation along the strip among those that fit across it.
        bool fits = false;
        double need = INFINITY;
        for (double rot : item.orientations) {
            double minx, miny, maxx, maxy;
            turned_box(item, rot, minx, miny, maxx, maxy);
            need = std::min(need, maxy - miny);
            if (maxy - miny > solver->strip_height + 1e-9 || (fits && maxx - minx >= item.w)) continue;
            fits = true;
            item.rot = rot; item.w = maxx - minx; item.h = maxy - miny; item.minx = minx; item.miny = miny;
        }
        if (!fits) {
            std::ostringstream m;
            m << "item " << item.id << " is wider than the strip: it needs " << need << ", the strip is " << solver->strip_height;
            set_error(ItemDoesNotFit, m.str());
            delete solver;
            return nullptr;
        }
        int copies = demand ? (int)demand->num : 1;
        for (int k = 0; k < std::max(copies, 1); ++k) solver->items.push_back(item);
    }
    set_error(Ok, "");
    return solver;
}

// The frozen items where they are, then the others, widest first, each at the leftmost right side of a placed
// box (or the strip's start) where it fits: as low there as the placed boxes, kept at the separation, let it.
void place(Solver* s) {
    if (!s->placed.empty() || s->items.empty()) return;
    std::vector<size_t> order(s->items.size());
    for (size_t i = 0; i < order.size(); ++i) order[i] = i;
    std::stable_sort(order.begin(), order.end(), [s](size_t a, size_t b) {
        return s->items[a].frozen != s->items[b].frozen ? s->items[a].frozen : s->items[a].w > s->items[b].w; });
    double area = 0, d = s->separation - 1e-9;
    for (size_t i : order) {
        const Item& it = s->items[i];
        double x = it.tx + it.minx, y = it.ty + it.miny;
        std::vector<double> xs{0};
        for (auto& p : s->placed) xs.push_back(p.x + p.w + s->separation);
        std::sort(xs.begin(), xs.end());
        auto meets = [&](double cx, double cy) -> const Placement* {
            for (auto& p : s->placed)
                if (cx < p.x + p.w + d && p.x < cx + it.w + d && cy < p.y + p.h + d && p.y < cy + it.h + d) return &p;
            return nullptr;
        };
        for (size_t k = 0; !it.frozen && k < xs.size(); ++k) {
            double cy = 0;
            for (const Placement* p; cy + it.h <= s->strip_height + 1e-9 && (p = meets(xs[k], cy));) cy = p->y + p->h + s->separation;
            if (cy + it.h <= s->strip_height + 1e-9) { x = xs[k]; y = cy; break; }
        }
        s->placed.push_back({it.id, it.rot, x - it.minx, y - it.miny, x, y, it.w, it.h});
        s->strip_width = std::max(s->strip_width, x + it.w);
        area += it.area;
    }
    s->density = s->strip_width > 0 ? area / (s->strip_width * s->strip_height) : 0;
    std::ostringstream m;
    m << "placed " << s->placed.size() << " items, strip width " << s->strip_width;
    emit_log(2, m.str());
}

std::string solution_json(Solver* s) {
    std::ostringstream o;
    o.precision(17);
    long long seconds = std::chrono::duration_cast<std::chrono::seconds>(std::chrono::steady_clock::now() - s->start).count();
    o << "{\"density\":" << s->density << ",\"layout\":{\"container_id\":0,\"density\":" << s->density << ",\"placed_items\":[";
    for (size_t i = 0; i < s->placed.size(); ++i) {
        const Placement& p = s->placed[i];
        o << (i ? "," : "") << "{\"item_id\":" << p.id << ",\"transformation\":{\"rotation\":" << p.rot
          << ",\"translation\":[" << p.tx << "," << p.ty << "]}}";
    }
    o << "]},\"run_time_sec\":" << seconds << ",\"strip_width\":" << s->strip_width << "}";
    return o.str();
}

// Collision flags of boxes: a box collides when it overlaps another or leaves the strip.
std::vector<uint8_t> collisions(const std::vector<CItemBounds>& b, double height) {
    std::vector<uint8_t> hit(b.size(), 0);
    const double eps = 1e-6;
    for (size_t i = 0; i < b.size(); ++i) {
        if (b[i].MinX < -eps || b[i].MinY < -eps || (height > 0 && b[i].MaxY > height + eps)) hit[i] = 1;
        for (size_t j = i + 1; j < b.size(); ++j)
            if (b[i].MinX < b[j].MaxX - eps && b[j].MinX < b[i].MaxX - eps && b[i].MinY < b[j].MaxY - eps && b[j].MinY < b[i].MaxY - eps)
                hit[i] = hit[j] = 1;
    }
    return hit;
}

std::vector<CItemBounds> placed_bounds(Solver* s) {
    std::vector<CItemBounds> b;
    for (auto& p : s->placed) b.push_back({(int32_t)p.id, (float)p.x, (float)p.y, (float)(p.x + p.w), (float)(p.y + p.h)});
    return b;
}

std::string collision_json(const std::vector<CItemBounds>& b, const std::vector<uint8_t>& hit) {
    std::ostringstream o;
    o << "[";
    for (size_t i = 0; i < b.size(); ++i)
        o << (i ? "," : "") << "{\"collision\":" << (hit[i] ? "true" : "false") << ",\"item_id\":" << b[i].ItemId << "}";
    o << "]";
    return o.str();
}

// Runs one phase: places the items if that is not done yet, then reports the solution.
int phase(Solver* s, int report) {
    if (!s) { set_error(BadHandle, "no solver handle"); return BadHandle; }
    std::lock_guard<std::mutex> g(s->run);
    if (s->stop) return Ok;
    place(s);
    if (report >= 0 && s->callback) {
        std::string json;
        if (s->emit_json) {
            auto b = placed_bounds(s);
            json = "{\"collision_status\":" + collision_json(b, collisions(b, s->strip_height)) +
                   ",\"loss\":0,\"solution\":" + solution_json(s) + "}";
        }
        s->callback(report, (float)s->strip_width, (float)s->density, s->emit_json ? json.c_str() : nullptr, s->user_data);
    }
    return Ok;
}

}  // namespace

// ---- The exported functions SwarmProxy.Init_V1_0_0 binds ----
SPARROW_API int sparrow_get_abi_info(CSparrowAbiInfo* info) {
    if (!info) return -1;
    // The features the proxy requires (Simd, Capmods, Adaptive, StructureFirst): their calls are all here.
    *info = {15, (uint32_t)sizeof(CSparrowConfig), (uint32_t)sizeof(int32_t[30]), 0xF};
    return 0;
}

SPARROW_API void sparrow_get_default_config(CSparrowConfig* config) {
    if (config) memset(config, 0, sizeof(CSparrowConfig));
}

SPARROW_API void sparrow_free_string(char* s) { free(s); }

SPARROW_API int sparrow_get_last_error_code() {
    std::lock_guard<std::mutex> g(error_lock);
    return last_error_code;
}

SPARROW_API char* sparrow_get_last_error_message() {
    std::lock_guard<std::mutex> g(error_lock);
    return copy(last_error_message);
}

SPARROW_API const char* sparrow_version() { return "1.0.0-stand-in"; }

SPARROW_API void sparrow_set_callback(Solver* s, SolutionCallback callback, void* user_data, int emit_json) {
    if (!s) return;
    s->callback = callback;
    s->user_data = user_data;
    s->emit_json = emit_json;
}

SPARROW_API char* sparrow_get_collision_status_json(Solver* s) {
    if (!s) return nullptr;
    std::lock_guard<std::mutex> g(s->run);
    auto b = placed_bounds(s);
    return copy(collision_json(b, collisions(b, s->strip_height)));
}

SPARROW_API CCollisionStatus* sparrow_get_collision_status(Solver* s, size_t* count) {
    *count = 0;
    if (!s) return nullptr;
    std::lock_guard<std::mutex> g(s->run);
    auto b = placed_bounds(s);
    auto hit = collisions(b, s->strip_height);
    CCollisionStatus* r = (CCollisionStatus*)calloc(b.size() + 1, sizeof(CCollisionStatus));
    for (size_t i = 0; i < b.size(); ++i) r[i] = {(size_t)b[i].ItemId, hit[i]};
    *count = b.size();
    return r;
}

SPARROW_API void sparrow_free_collision_status(CCollisionStatus* statuses, size_t) { free(statuses); }

// A hint that freezes an item turns and moves it as the solution would; the other hints are not used.
SPARROW_API Solver* sparrow_init_from_json(const char* json, CSparrowConfig* config, const CPlacedHint* hints, int hint_count) {
    Solver* s = create(json, config);
    for (int k = 0; s && k < hint_count; ++k)
        for (auto& it : s->items) {
            if (!hints[k].IsFreeze || it.id != hints[k].ItemId || it.frozen) continue;
            double maxx, maxy;
            it.frozen = true; it.rot = hints[k].RotAngleInRad; it.tx = hints[k].TrX; it.ty = hints[k].TrY;
            turned_box(it, it.rot, it.minx, it.miny, maxx, maxy);
            it.w = maxx - it.minx; it.h = maxy - it.miny;
            break;
        }
    return s;
}

SPARROW_API Solver* sparrow_init(const char* path, CSparrowConfig* config, const CPlacedHint* hints, int hint_count) {
    FILE* f = path ? fopen(path, "rb") : nullptr;
    if (!f) { set_error(BadInstance, std::string("cannot open ") + (path ? path : "")); return nullptr; }
    std::string text;
    char buf[65536];
    for (size_t n; (n = fread(buf, 1, sizeof buf, f)) > 0;) text.append(buf, n);
    fclose(f);
    return sparrow_init_from_json(text.c_str(), config, hints, hint_count);
}

SPARROW_API int sparrow_initial_phase(Solver* s) { return phase(s, -1); }
SPARROW_API int sparrow_explore_phase(Solver* s) { return phase(s, ExplFeas); }
SPARROW_API int sparrow_compress_phase(Solver* s) { return phase(s, CmprFeas); }
SPARROW_API int sparrow_polish_phase(Solver* s) { return phase(s, Final); }
SPARROW_API int sparrow_structure_phase(Solver* s) { return phase(s, Final); }

SPARROW_API char* sparrow_get_structure_report_json(Solver* s) {
    if (!s) return nullptr;
    std::lock_guard<std::mutex> g(s->run);
    std::ostringstream o;
    o << "{\"items\":" << s->items.size() << ",\"placed\":" << s->placed.size() << ",\"strip_width\":" << s->strip_width
      << ",\"density\":" << s->density << "}";
    return copy(o.str());
}

// The solution once a phase has placed the items, else nothing.
SPARROW_API char* sparrow_get_solution_json(Solver* s) {
    if (!s) return nullptr;
    std::lock_guard<std::mutex> g(s->run);
    return s->placed.empty() ? nullptr : copy(solution_json(s));
}

SPARROW_API void sparrow_request_stop(Solver* s) { if (s) s->stop = 1; }

// The packing never moves an item, so no step is taken; the value is kept for the caller.
SPARROW_API int sparrow_set_shrink_step(float step) { shrink_step = step; return 0; }
SPARROW_API void sparrow_clear_shrink_step() { shrink_step = 0.0f; }
SPARROW_API float sparrow_get_shrink_step() { return shrink_step; }

SPARROW_API int sparrow_set_log_callback(LogCallback callback, size_t user_data, int max_level) {
    log_callback = callback;
    log_user_data = user_data;
    log_max_level = max_level;
    return 0;
}

// Messages are handed on at once; none is dropped.
SPARROW_API uint64_t sparrow_log_dropped_count() { return 0; }

SPARROW_API int sparrow_is_stop_requested(Solver* s) { return s ? s->stop.load() : 1; }

SPARROW_API void sparrow_request_stop_and_wait(Solver* s) {
    if (!s) return;
    s->stop = 1;
    std::lock_guard<std::mutex> g(s->run);
}

// Placed items never move after the first phase, so frozen items stay where they are.
SPARROW_API void sparrow_freeze_items(Solver*, const int32_t*, int) {}

SPARROW_API char* sparrow_find_bound_collisions(Solver* s, const CItemBounds* bounds, int count) {
    std::vector<CItemBounds> b(bounds, bounds + std::max(count, 0));
    return copy(collision_json(b, collisions(b, s ? s->strip_height : 0)));
}

SPARROW_API void sparrow_free(Solver* s) {
    if (!s) return;
    sparrow_request_stop_and_wait(s);
    delete s;
}
