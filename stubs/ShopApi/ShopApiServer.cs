/*
 * Stands in for the shop's REST server (the campus-deals API under /api/ that BaseClient and the
 * services call) and for the maps directions service that GoogleClient calls (under /maps/).
 * State is in memory, seeded from seed.json; every answer is computed from it. E-mails (verification
 * links, password resets) are printed on the console and kept in ShopState.Outbox.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ShopApi
{
    public static class ShopApiServer
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>Builds and starts the server on url (in-process); dispose or StopAsync the result to stop it.</summary>
        public static WebApplication Start(string url, string seedPath = null, TimeSpan? tokenLifetime = null)
        {
            var app = Build(new string[0], url, seedPath, tokenLifetime);
            app.Start();
            return app;
        }

        /// <summary>Command line: [port] or --urls URL, --port N, --seed FILE, --token-minutes N.</summary>
        public static WebApplication Build(string[] args, string url = null, string seedPath = null, TimeSpan? tokenLifetime = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args.Where(a => !int.TryParse(a, out _)).ToArray(), ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var cfg = builder.Configuration;
            var port = args.FirstOrDefault(a => int.TryParse(a, out _)) ?? cfg["port"];
            url = url ?? (port != null ? "http://127.0.0.1:" + port : cfg["urls"] ?? DefaultUrl);
            seedPath = seedPath ?? cfg["seed"] ?? Path.Combine(Path.GetDirectoryName(typeof(ShopApiServer).Assembly.Location), "seed.json");
            var lifetime = tokenLifetime ?? TimeSpan.FromMinutes(double.Parse(cfg["token-minutes"] ?? "60", CultureInfo.InvariantCulture));
            var state = ShopState.Load(seedPath, lifetime);
            builder.Services.AddSingleton(state);
            var app = builder.Build();
            app.Urls.Clear();
            app.Urls.Add(url);
            Map(app, state);
            return app;
        }

        static IResult Ok(object o) => Results.Json(o, Json);
        static IResult Err(int code, string msg) => Results.Json(new { error = new { errormessage = new[] { msg } } }, Json, statusCode: code);
        static IResult Success(string msg, int? badgeId = null) => Ok(new { status = "success", message = msg, badgeId });

        static void Api(WebApplication app, ShopState s, string path, bool auth, Func<Call, IResult> handler)
        {
            app.MapMethods("/api/" + path, new[] { "GET", "POST" }, async (HttpContext c) =>
            {
                var call = await Call.Read(c);
                lock (s)
                {
                    if (auth)
                    {
                        var h = c.Request.Headers.Authorization.ToString();
                        call.Token = h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h.Substring(7).Trim() : "";
                        call.Me = s.Authenticate(call.Token);
                        if (call.Me == null) return Err(401, "Unauthenticated.");
                        if (call.Me.deactivated) return Err(410, "Your account has been deactivated.");
                    }
                    return handler(call);
                }
            });
        }

        static void Map(WebApplication app, ShopState s)
        {
            #region Accounts

            Api(app, s, "login", false, c =>
            {
                var m = s.ByEmail(c["email"]);
                if (m == null || m.password != c["password"]) return Err(401, "These credentials do not match our records.");
                return SignIn(s, m, null);
            });
            Api(app, s, "register", false, c =>
            {
                if (string.IsNullOrWhiteSpace(c["email"]) || string.IsNullOrEmpty(c["password"])) return Err(500, "The email and password fields are required.");
                if (s.ByEmail(c["email"]) != null) return Err(500, "The email has already been taken.");
                if (c["password"] != c["password_confirmation"]) return Err(500, "The password confirmation does not match.");
                var m = s.NewMember(c, verified: false);
                m.password = c["password"];
                if (!string.IsNullOrWhiteSpace(c["referral_code"])) m.myReferralCode = c["referral_code"];
                SendVerification(s, c, m);
                return Ok(new { user = s.UserJson(m, s.Issue(m)), message = "Thank you for registering. Please verify your e-mail address with the link we sent to " + m.email + "." });
            });
            Api(app, s, "resend-verification-email", false, c =>
            {
                var m = s.ByEmail(c["email"]);
                if (m == null) return Err(500, "We can't find a user with that e-mail address.");
                if (m.verified) return Ok(new { message = "Your e-mail address is already verified." });
                SendVerification(s, c, m);
                return Ok(new { message = "A new verification link has been sent to " + m.email + "." });
            });
            app.MapGet("/api/verify-email", (string code) =>
            {
                lock (s)
                {
                    var m = code == null ? null : s.Members.FirstOrDefault(x => x.verifyCode == code);
                    if (m == null) return Results.Text("This verification link is not valid.", statusCode: 404);
                    m.verified = true;
                    m.verifyCode = null;
                    return Results.Text("Your e-mail address " + m.email + " is verified. You can sign in now.");
                }
            });
            Social(app, s, "socialmedia", "facebook_uid", m => m.facebookUId, (m, v) => m.facebookUId = v);
            Social(app, s, "google", "google_id", m => m.googleUserId, (m, v) => m.googleUserId = v);
            Social(app, s, "apple", "apple_user_identifier", m => m.appleUserIdentifire, (m, v) => m.appleUserIdentifire = v);
            Api(app, s, "getprofile", true, c => Ok(new { user = s.UserJson(c.Me, c.Token) }));
            Api(app, s, "updateprofile", true, c =>
            {
                var other = s.ByEmail(c["email"]);
                if (other != null && other != c.Me) return Err(500, "The email has already been taken.");
                var m = c.Me;
                if (!string.IsNullOrWhiteSpace(c["email"])) m.email = c["email"];
                if (c["name"] != null) m.name = c["name"];
                if (!string.IsNullOrWhiteSpace(c["referralcode"]) && string.IsNullOrEmpty(m.myReferralCode)) m.myReferralCode = c["referralcode"];
                if (c["birthdate"] != null) m.birthdate = c["birthdate"];
                if (c["accept_privacy_policy"] != null) m.acceptPrivacyPolicy = c["accept_privacy_policy"] == "1";
                if (c["mobile_number"] != null) m.mobNum = c["mobile_number"];
                if (c["mobile_code"] != null) m.mobCode = c["mobile_code"];
                return Ok(new { user = s.UserJson(m, c.Token), message = "Your profile has been updated." });
            });
            Api(app, s, "student/password/email", false, c =>
            {
                var m = s.ByEmail(c["email"]);
                if (m == null) return Err(500, "We can't find a user with that e-mail address.");
                s.Mail(m.email, "A password reset was requested for your account.");
                return Success("We have e-mailed your password reset link!");
            });
            Api(app, s, "changepassword", true, c =>
            {
                if (c.Me.password != c["old_password"]) return Err(500, "The old password is incorrect.");
                if (string.IsNullOrEmpty(c["password"]) || c["password"] != c["password_confirmation"]) return Err(500, "The password confirmation does not match.");
                c.Me.password = c["password"];
                return Success("Your password has been changed.");
            });
            Api(app, s, "logout", true, c =>
            {
                s.Tokens.Remove(c.Token);
                return Success("You have been logged out.");
            });

            #endregion

            #region Campus

            Api(app, s, "campuslist", true, c => Ok(new
            {
                response = new
                {
                    universities = s.Seed.universities.Select(u => new
                    {
                        u.id, Name = u.name,
                        Campuses = u.campuses.Select(k => new { k.id, Name = k.name, IsSelected = c.Me.campusId == k.id })
                    })
                }
            }));
            Api(app, s, "choosecampus", true, c =>
            {
                var campus = s.Campus(c.Int("campus_id"));
                if (campus == null) return Err(500, "The selected campus is invalid.");
                c.Me.campusId = campus.id;
                return Success("Campus saved.");
            });

            #endregion

            #region Deals

            Api(app, s, "dailydeals", true, c =>
            {
                var now = DateTime.Now;
                var deals = s.Seed.deals.Where(d => d.campusId == c.Me.campusId && d.Start <= now && now <= d.End
                    && (c["offer_type"] == null || string.Equals(d.offerType, c["offer_type"], StringComparison.OrdinalIgnoreCase))
                    && (c["deal_category_id"] == null || d.dealCategoryId == c.Int("deal_category_id")));
                return Ok(new { deals = deals.Select(d => s.DealJson(d, c.Me)).ToList(), UpdatedAt = s.UpdatedAt.ToString(ShopState.DateFormat) });
            });
            Api(app, s, "dealdetail", true, c =>
            {
                var d = s.FindDeal(c.Int("deal_id"));
                return d == null ? Err(500, "The deal could not be found.") : Ok(new { deal = s.DealJson(d, c.Me) });
            });
            Api(app, s, "dealfavourite", true, c =>
            {
                var d = s.FindDeal(c.Int("deal_id"));
                if (d == null) return Err(500, "The deal could not be found.");
                if (c["is_favourite"] == "1") c.Me.Favourites.Add(d.id); else c.Me.Favourites.Remove(d.id);
                return Ok(new { status = "success", DealObj = s.DealJson(d, c.Me) });
            });
            Api(app, s, "studentfavouritedeals", true, c =>
            {
                var all = c.Me.Favourites.Select(s.FindDeal).Where(d => d != null).ToList();
                var page = Page(all, c, 10, out var pages);
                return Ok(new { deals = page.Select(d => s.DealJson(d, c.Me)).ToList(), UpdatedAt = s.UpdatedAt.ToString(ShopState.DateFormat), total_pages = pages, current_page = c.Int("current_page", 1) });
            });
            Api(app, s, "dealseeit", true, c =>
            {
                if (s.FindDeal(c.Int("deal_id")) == null) return Err(500, "The deal could not be found.");
                s.Record("dealseeit", c);
                return Success("Enjoy the deal!");
            });
            Api(app, s, "shareforbadge", true, c =>
            {
                var d = s.FindDeal(c.Int("deal_id"));
                if (d == null) return Err(500, "The deal could not be found.");
                s.Record("shareforbadge", c);
                var key = c.Me.id + ":" + d.id;
                var contacts = (c["selected_contacts"] ?? "").Split(',').Select(x => x.Trim()).Where(x => x.Length > 0).Distinct().ToList();
                if (!s.SharedWith.TryGetValue(key, out var shared)) s.SharedWith[key] = shared = new HashSet<string>();
                if (contacts.Count > 0)
                {
                    foreach (var phone in contacts)
                    {
                        shared.Add(ShopState.Digits(phone));
                        foreach (var r in s.Members.Where(x => x != c.Me && x.HasPhone(phone) && !x.ShareUrls.Contains(d.shareUrl)))
                            r.ShareUrls.Add(d.shareUrl);
                    }
                }
                else
                    for (int i = 0; i < Math.Max(1, c.Int("num_badge_share", 1)); i++) shared.Add(c["sharedvia"] + "#" + shared.Count);
                if (shared.Count >= d.noShareBadges && s.BadgeDeals.Add(key))
                    return Success("Congratulations! You have earned a badge.", s.Award(c.Me, d.id).id);
                var left = Math.Max(0, d.noShareBadges - shared.Count);
                return Success(left > 0 ? "Share with " + left + " more contact(s) to earn a badge." : "Thanks for sharing!");
            });
            Api(app, s, "savedealshareinfo", true, c =>
            {
                var url = c["url"] ?? "";
                var d = s.Seed.deals.FirstOrDefault(x => x.shareUrl == url);
                if (d == null && Uri.TryCreate(url, UriKind.Absolute, out var uri) && int.TryParse(uri.AbsolutePath.Split('/').Last(), out var id)) d = s.FindDeal(id);
                if (d == null) return Err(500, "This deal link is not valid.");
                s.Record("savedealshareinfo", c);
                c.Me.ShareUrls.RemoveAll(x => x == url || x == d.shareUrl);
                var got = c["acceptance"] == "1" && s.Likes.Add(c.Me.id + ":" + d.shareUrl);
                if (got) s.Award(c.Me, d.id);
                var mine = s.BadgesOf(c.Me);
                return Ok(new { get_badge = got ? 1 : 0, total_badges = mine.Count, redeem_badges = mine.Count(s.Pending), used_badges = mine.Count(b => b.Redeemed) });
            });

            #endregion

            #region Badges

            Api(app, s, "mybadges", true, c => Badges(s, c, s.BadgesOf(c.Me).Where(s.Pending).ToList()));
            Api(app, s, "badgeshistory", true, c => Badges(s, c, s.BadgesOf(c.Me).Where(b => !s.Pending(b)).OrderByDescending(b => b.RedeemedAt ?? b.Expiry).ToList()));
            Api(app, s, "redeembadge", true, c =>
            {
                var b = s.BadgesOf(c.Me).FirstOrDefault(x => x.id == c.Int("badge_id"));
                if (b == null) return Err(500, "The badge could not be found.");
                if (b.Redeemed) return Err(500, "This badge has already been redeemed.");
                if (!s.Pending(b)) return Err(500, "This badge has expired.");
                b.Redeemed = true;
                b.RedeemedAt = DateTime.Now;
                return Badges(s, c, new List<Badge>());
            });
            Api(app, s, "badgeshare", true, c =>
            {
                var b = s.BadgesOf(c.Me).FirstOrDefault(x => x.id == c.Int("badge_id"));
                if (b == null) return Err(500, "The badge could not be found.");
                b.Shares += c.Int("num_badge_share", 1);
                s.Record("badgeshare", c);
                return Badges(s, c, new List<Badge>());
            });

            #endregion

            #region Device, analytics, version, logs

            Api(app, s, "setpushtoken", true, c => { c.Me.pushToken = c["push_token"]; s.Record("setpushtoken", c); return Success("Push token saved."); });
            Api(app, s, "setnotipermission", true, c => { c.Me.notificationPermission = c["notification_permission"] == "1"; s.Record("setnotipermission", c); return Success("Notification permission saved."); });
            Api(app, s, "notificationopen", true, c => { s.Record("notificationopen", c); return Success("Notification open recorded."); });
            Api(app, s, "setanalytics", true, c => { s.Record("setanalytics", c); return Success("Recorded."); });
            Api(app, s, "student/app/version", false, c => Ok(new { status = "success", app_version = s.Seed.appVersion, force_update = 0 }));
            Api(app, s, "uploadlogfile", true, c =>
            {
                if (!c.P.ContainsKey("logfile")) return Err(500, "The logfile field is required.");
                s.Record("uploadlogfile", c);
                return Success("Log file received.");
            });

            #endregion

            app.MapGet("/maps/directions/json", (string origin, string destination) => Ok(Directions(origin, destination)));
            // An image (a deal's banner or logo) by name, for deals whose image links point here: a 1x1 PNG.
            app.MapGet("/img/{name}", (string name) => Results.File(Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="), "image/png"));
        }

        static IResult SignIn(ShopState s, Member m, string message)
        {
            if (m.deactivated) return Err(410, "Your account has been deactivated.");
            if (!m.verified) return Err(412, "Please verify your e-mail address " + m.email + " before signing in.");
            return Ok(new { user = s.UserJson(m, s.Issue(m)), message });
        }

        static void SendVerification(ShopState s, Call c, Member m)
        {
            m.verifyCode = Guid.NewGuid().ToString("N");
            var req = c.Http.Request;
            s.Mail(m.email, "Verify your e-mail address: " + req.Scheme + "://" + req.Host + "/api/verify-email?code=" + m.verifyCode);
        }

        // login<kind> finds the account by its id (unknown -> 404, the app then registers); register<kind> creates it or joins it to the account with that e-mail.
        static void Social(WebApplication app, ShopState s, string kind, string idKey, Func<Member, string> get, Action<Member, string> set)
        {
            Api(app, s, "loginby" + kind, false, c =>
            {
                var id = c[idKey];
                var m = string.IsNullOrEmpty(id) ? null : s.Members.FirstOrDefault(x => get(x) == id);
                return m == null ? Err(404, "No account is linked to this sign-in.") : SignIn(s, m, null);
            });
            Api(app, s, "registerby" + kind, false, c =>
            {
                if (string.IsNullOrEmpty(c[idKey])) return Err(500, "The " + idKey + " field is required.");
                var m = s.Members.FirstOrDefault(x => get(x) == c[idKey]) ?? s.ByEmail(c["email"]) ?? s.NewMember(c, verified: true);
                set(m, c[idKey]);
                m.verified = true;
                if (kind == "apple")
                {
                    m.appleJWTToken = c["apple_jwt_token"];
                    if (string.IsNullOrEmpty(m.password)) m.password = c["password"];
                }
                return SignIn(s, m, "Welcome, " + m.name + "!");
            });
        }

        static IResult Badges(ShopState s, Call c, List<Badge> list)
        {
            var mine = s.BadgesOf(c.Me);
            var page = Page(list, c, 10, out var pages);
            return Ok(new
            {
                badges = page.Select(b => new { b.id, ExpiryDate = b.Expiry.ToString(ShopState.DateFormat), BadgeImageURL = s.Seed.badgeImage, IsRedeem = b.Redeemed, deal_id = b.DealId }).ToList(),
                total_pages = pages, total_badges = mine.Count, used_badges = mine.Count(b => b.Redeemed), RedeemPendingBadgesCount = mine.Count(s.Pending)
            });
        }

        static List<T> Page<T>(List<T> all, Call c, int perPage, out int pages)
        {
            var per = Math.Max(1, c.Int("per_page", perPage));
            pages = (all.Count + per - 1) / per;
            return all.Skip((Math.Max(1, c.Int("current_page", 1)) - 1) * per).Take(per).ToList();
        }

        #region Maps

        static object Directions(string origin, string destination)
        {
            var a = LatLng(origin);
            var b = LatLng(destination);
            // The service geocodes place names and addresses, but here only text that LatLng can
            // parse as "lat,lng" counts, and anything else returns NOT_FOUND with an empty route
            // list.
            if (a == null || b == null) return new { status = "NOT_FOUND", routes = new object[0] };
            const int steps = 8;
            // Instead of a road route, the path is the straight line from a to b, cut into 8 equal
            // steps of latitude and longitude, which gives 9 points for the polyline.
            var points = Enumerable.Range(0, steps + 1).Select(i => new[] { a[0] + (b[0] - a[0]) * i / steps, a[1] + (b[1] - a[1]) * i / steps });
            // The distance is the great-circle length between the two endpoints, not the road
            // length that the service reports.
            var meters = (int)Math.Round(Haversine(a, b));
            var seconds = (int)Math.Round(meters / 8.33); // about 30 km/h in town
            return new
            {
                status = "OK",
                routes = new[]
                {
                    new
                    {
                        summary = "Direct route",
                        overview_polyline = new { points = EncodePolyline(points) },
                        legs = new[]
                        {
                            new
                            {
                                // The distance text is always in miles with one decimal, so 5000 m
                                // gives "3.1 mi". The duration text is seconds / 60 rounded down,
                                // with a minimum of 1, so 5000 m gives 600 s and "10 mins". The
                                // single leg has no steps, unlike the service's legs.
                                distance = new { text = (meters / 1609.344).ToString("0.0", CultureInfo.InvariantCulture) + " mi", value = meters },
                                duration = new { text = Math.Max(1, seconds / 60) + " mins", value = seconds },
                                start_location = new { lat = a[0], lng = a[1] },
                                end_location = new { lat = b[0], lng = b[1] }
                            }
                        }
                    }
                }
            };
        }

        static double[] LatLng(string text)
        {
            var p = (text ?? "").Split(',');
            return p.Length == 2 && double.TryParse(p[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                && double.TryParse(p[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var lng) ? new[] { lat, lng } : null;
        }

        static double Haversine(double[] a, double[] b)
        {
            double r = Math.PI / 180, dLat = (b[0] - a[0]) * r, dLng = (b[1] - a[1]) * r;
            var h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(a[0] * r) * Math.Cos(b[0] * r) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(h), Math.Sqrt(1 - h));
        }

        /// <summary>Google's encoded polyline: each coordinate as 1e5 fixed point, delta to the previous point, zigzag, 5-bit chunks + 63.</summary>
        public static string EncodePolyline(IEnumerable<double[]> points)
        {
            var sb = new StringBuilder();
            long lastLat = 0, lastLng = 0;
            foreach (var p in points)
            {
                long lat = (long)Math.Round(p[0] * 1e5, MidpointRounding.AwayFromZero), lng = (long)Math.Round(p[1] * 1e5, MidpointRounding.AwayFromZero);
                EncodeValue(lat - lastLat, sb);
                EncodeValue(lng - lastLng, sb);
                lastLat = lat;
                lastLng = lng;
            }
            return sb.ToString();
        }

        static void EncodeValue(long v, StringBuilder sb)
        {
            v = v < 0 ? ~(v << 1) : v << 1;
            while (v >= 0x20)
            {
                sb.Append((char)((0x20 | (v & 0x1f)) + 63));
                v >>= 5;
            }
            sb.Append((char)(v + 63));
        }

        #endregion
    }

    /// <summary>One request: its form and query fields (and uploaded files, as text), the caller's token and account.</summary>
    public class Call
    {
        public HttpContext Http;
        public Dictionary<string, string> P = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public string Token;
        public Member Me;

        public string this[string key] => P.TryGetValue(key, out var v) ? v : null;
        public int Int(string key, int fallback = 0) => int.TryParse(this[key], out var v) ? v : fallback;

        public static async Task<Call> Read(HttpContext c)
        {
            var call = new Call { Http = c };
            foreach (var q in c.Request.Query) call.P[q.Key] = q.Value.ToString();
            if (c.Request.HasFormContentType)
            {
                var form = await c.Request.ReadFormAsync();
                foreach (var f in form) call.P[f.Key] = f.Value.ToString();
                foreach (var file in form.Files)
                    using (var r = new StreamReader(file.OpenReadStream())) call.P[file.Name] = await r.ReadToEndAsync();
            }
            return call;
        }
    }

    public class Member
    {
        public int id;
        public string name, email, password, birthdate, mobNum, mobCode, facebookUId, googleUserId, appleUserIdentifire, appleJWTToken, myReferralCode, pushToken, verifyCode;
        public int? campusId;
        public bool verified = true, deactivated, acceptPrivacyPolicy, isMigrated, notificationPermission;
        public List<string> ShareUrls = new List<string>();
        public HashSet<int> Favourites = new HashSet<int>();

        public bool HasPhone(string phone)
        {
            string p = ShopState.Digits(phone), num = ShopState.Digits(mobNum);
            return num.Length > 0 && (p == num || p == ShopState.Digits(mobCode) + num || (num.Length >= 7 && p.EndsWith(num)));
        }
    }

    public class Deal
    {
        public int id, campusId, dealCategoryId, noShareBadges, startDays, endDays;
        public string title, vendor, address, offerType, banner, logo, shareUrl;
        public double latitude, longitude;
        public DateTime Start, End;
    }

    public class Badge
    {
        public int id, MemberId, DealId, Shares;
        public DateTime Earned, Expiry;
        public DateTime? RedeemedAt;
        public bool Redeemed;
    }

    public class Seed
    {
        public string appVersion, badgeImage;
        public List<University> universities = new List<University>();
        public List<Deal> deals = new List<Deal>();
        public List<Member> members = new List<Member>();
    }

    public class University { public int id; public string name; public List<CampusInfo> campuses = new List<CampusInfo>(); }
    public class CampusInfo { public int id; public string name; }

    public class Note { public string Kind; public int MemberId; public Dictionary<string, string> Fields; }

    /// <summary>The server's whole state; lock it while reading or changing it.</summary>
    public class ShopState
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        public Seed Seed;
        public TimeSpan TokenLifetime;
        public DateTime UpdatedAt;
        public List<Member> Members => Seed.members;
        public Dictionary<string, (int MemberId, DateTime Expires)> Tokens = new Dictionary<string, (int, DateTime)>();
        public List<Badge> AllBadges = new List<Badge>();
        public Dictionary<string, HashSet<string>> SharedWith = new Dictionary<string, HashSet<string>>(); // "member:deal" -> contacts
        public HashSet<string> BadgeDeals = new HashSet<string>(); // "member:deal" whose share badge was earned
        public HashSet<string> Likes = new HashSet<string>();      // "member:link" liked
        public List<Note> Notes = new List<Note>();
        public List<string> Outbox = new List<string>();

        public static ShopState Load(string path, TimeSpan tokenLifetime)
        {
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
            var today = DateTime.Today;
            foreach (var d in seed.deals)
            {
                d.Start = today.AddDays(d.startDays);
                d.End = today.AddDays(d.endDays).AddHours(23).AddMinutes(59);
            }
            return new ShopState { Seed = seed, TokenLifetime = tokenLifetime, UpdatedAt = DateTime.Now.AddSeconds(-1) };
        }

        public static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

        public Member ByEmail(string email) => string.IsNullOrWhiteSpace(email) ? null : Members.FirstOrDefault(m => string.Equals(m.email, email.Trim(), StringComparison.OrdinalIgnoreCase));
        public Deal FindDeal(int id) => Seed.deals.FirstOrDefault(d => d.id == id);
        public CampusInfo Campus(int id) => Seed.universities.SelectMany(u => u.campuses).FirstOrDefault(c => c.id == id);
        public List<Badge> BadgesOf(Member m) => AllBadges.Where(b => b.MemberId == m.id).OrderBy(b => b.id).ToList();
        public bool Pending(Badge b) => !b.Redeemed && b.Expiry >= DateTime.Now;

        public string Issue(Member m)
        {
            var token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
            Tokens[token] = (m.id, DateTime.UtcNow + TokenLifetime);
            return token;
        }

        public Member Authenticate(string token)
        {
            if (string.IsNullOrEmpty(token) || !Tokens.TryGetValue(token, out var t)) return null;
            if (t.Expires < DateTime.UtcNow) { Tokens.Remove(token); return null; }
            return Members.FirstOrDefault(m => m.id == t.MemberId);
        }

        public Member NewMember(Call c, bool verified)
        {
            var m = new Member
            {
                id = Members.Count == 0 ? 1 : Members.Max(x => x.id) + 1, name = c["name"], email = c["email"]?.Trim(), birthdate = c["birthdate"],
                mobNum = c["mobile_number"], mobCode = c["mobile_code"], verified = verified
            };
            Members.Add(m);
            return m;
        }

        public Badge Award(Member m, int dealId)
        {
            var b = new Badge { id = AllBadges.Count + 1, MemberId = m.id, DealId = dealId, Earned = DateTime.Now, Expiry = DateTime.Today.AddDays(31).AddSeconds(-1) };
            AllBadges.Add(b);
            return b;
        }

        public void Record(string kind, Call c) => Notes.Add(new Note { Kind = kind, MemberId = c.Me?.id ?? 0, Fields = new Dictionary<string, string>(c.P) });

        public void Mail(string to, string text)
        {
            var line = "[mail to " + to + "] " + text;
            Outbox.Add(line);
            Console.WriteLine(line);
        }

        public Dictionary<string, object> UserJson(Member m, string token)
        {
            var mine = BadgesOf(m);
            return new Dictionary<string, object>
            {
                ["id"] = m.id, ["Name"] = m.name, ["Email"] = m.email, ["birthdate"] = m.birthdate, ["mobile_number"] = m.mobNum, ["mobile_code"] = m.mobCode,
                ["status"] = m.deactivated ? "inactive" : m.verified ? "active" : "unverified",
                ["campus_id"] = m.campusId?.ToString(), ["CampusName"] = m.campusId == null ? null : Campus(m.campusId.Value)?.name,
                ["facebook_uid"] = m.facebookUId, ["google_id"] = m.googleUserId, ["apple_user_identifier"] = m.appleUserIdentifire, ["apple_jwt_token"] = m.appleJWTToken,
                ["Token"] = token, ["accept_privacy_policy"] = m.acceptPrivacyPolicy, ["is_migrated"] = m.isMigrated,
                ["has_referral_code"] = !string.IsNullOrEmpty(m.myReferralCode), ["MyReferralCode"] = m.myReferralCode,
                ["total_badges"] = mine.Count, ["redeem_badges"] = mine.Count(Pending), ["used_badges"] = mine.Count(b => b.Redeemed),
                ["share_urls"] = m.ShareUrls.Count == 0 ? null : string.Join(",", m.ShareUrls)
            };
        }

        public Dictionary<string, object> DealJson(Deal d, Member m) => new Dictionary<string, object>
        {
            ["id"] = d.id, ["Title"] = d.title, ["VendorName"] = d.vendor, ["VendorAddress"] = d.address,
            ["StartDate"] = d.Start.ToString(DateFormat), ["EndDate"] = d.End.ToString(DateFormat),
            ["BannerImageURL"] = d.banner, ["BusinessLogo"] = d.logo, ["ShareURL"] = d.shareUrl, ["NoShareBadges"] = d.noShareBadges,
            ["IsFavorite"] = m.Favourites.Contains(d.id) ? 1 : 0,
            ["latitude"] = d.latitude.ToString(CultureInfo.InvariantCulture), ["longitude"] = d.longitude.ToString(CultureInfo.InvariantCulture),
            ["offer_type"] = d.offerType, ["deal_category_id"] = d.dealCategoryId, ["campus_id"] = d.campusId
        };
    }
}
