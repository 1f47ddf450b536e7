// Stand-in for the firm's backend at restservice.URI: the REST API that src/Models/restservice.cs calls, the CMS document pages and, as the billing stand-in, the card-payment page and gateway status. Catalogue from counsel-data.json; users, tokens, carts, orders, invoices and messages are made by use and kept in memory.
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace CounselServer;

public class User { public string Id, UserName, Email, Password, GoogleId, full_name_en, full_name_ar, address_en, address_ar, city, phone, mobile; public int country_id; public DateTime entry_date = DateTime.Now; }
public class Line { public int id, item_id, inventory_id, quantity; public decimal price; public string request; }
public class Order
{
    public int order_id, country_id, payment_method, is_confirmed, is_paid;
    public string order_sid, user, guest_user_id, shipping_name, shipping_address, shipping_city, shipping_country, email, phone_number, gateway = "STARTED";
    public Guid session_id; public DateTime order_date = DateTime.Now; public DateTime? paid_at; public List<Line> Lines = new();
}
public class Invoice { public int invoice_id; public string invoice_sid; public Order order; public DateTime entry_date = DateTime.Now; }

/// <summary>What one running server holds: the data file and everything made by use.</summary>
public class Store
{
    public JsonObject Data;
    public List<User> Users = new();
    public Dictionary<string, User> Tokens = new();
    public List<Order> Orders = new();
    public List<Invoice> Invoices = new();
    public List<JsonObject> Messages = new();
    public List<(string Email, Guid Code, DateTime At)> ResetRequests = new();
    public int NextId = 1000;
}

public static class Server
{
    static readonly List<Store> Live = new();
    static readonly JsonSerializerOptions J = new() { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    public static void Main(string[] args)
    {
        var b = WebApplication.CreateBuilder(args);
        if (string.IsNullOrEmpty(b.Configuration["urls"])) b.WebHost.UseUrls("http://127.0.0.1:5080");
        Build(b, null).Run();
    }

    /// <summary>Starts a server on url (e.g. http://127.0.0.1:0 for a free port; app.Urls then has the bound one).</summary>
    public static WebApplication Start(string url, string dataFile = null)
    {
        var b = WebApplication.CreateBuilder();
        b.WebHost.UseUrls(url);
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = Build(b, dataFile);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    /// <summary>Test-only: the card gateway captures the placed order; it and its invoice become paid.</summary>
    public static bool Capture(string orderSid)
    {
        lock (Live)
            foreach (var st in Live)
                lock (st)
                {
                    var o = st.Orders.FirstOrDefault(x => x.order_sid == orderSid && x.is_confirmed == 1);
                    if (o == null) continue;
                    o.gateway = "CAPTURED"; o.is_paid = 1; o.paid_at = DateTime.Now;
                    return true;
                }
        return false;
    }

    public static Store StoreOf(WebApplication app) => app.Services.GetRequiredService<Store>();

    static IResult Ok(object o) => Results.Json(o, J);
    static IResult Err(int code, string msg) => Results.Text(msg, "text/plain", statusCode: code);
    static IResult Html(string title, string body, string lang = "en") =>
        Results.Text($"<!DOCTYPE html><html lang=\"{lang}\" dir=\"{(lang == "ar" ? "rtl" : "ltr")}\"><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1>{body}</body></html>", "text/html; charset=utf-8");
    static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    static string Q(HttpContext c, string k) => c.Request.Query[k].ToString();
    static string S(JsonObject b, string k) => b[k] is JsonValue v ? (v.TryGetValue(out string s) ? s : v.ToString()) : null;
    static int I(JsonObject b, string k) => int.TryParse(S(b, k), out var i) ? i : 0;
    static async Task<JsonObject> Body(HttpContext c) =>
        JsonNode.Parse(await new StreamReader(c.Request.Body).ReadToEndAsync(), new JsonNodeOptions { PropertyNameCaseInsensitive = true })?.AsObject() ?? new JsonObject();

    static WebApplication Build(WebApplicationBuilder b, string dataFile)
    {
        dataFile ??= b.Configuration["COUNSEL_DATA"] ?? Path.Combine(AppContext.BaseDirectory, "counsel-data.json");
        var st = new Store { Data = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject() };
        b.Services.AddSingleton(st);
        var app = b.Build();
        lock (Live) Live.Add(st);
        app.Lifetime.ApplicationStopped.Register(() => { lock (Live) Live.Remove(st); });

        JsonArray A(string k) => st.Data[k].AsArray();
        decimal vat = st.Data["vat_rate"].GetValue<decimal>();
        string cur = (string)st.Data["currency_en"], curAr = (string)st.Data["currency_ar"];
        JsonNode Service(int id) => A("services").FirstOrDefault(x => (int)x["id"] == id);
        JsonNode Country(int id) => A("countries").FirstOrDefault(x => (int)x["country_id"] == id);
        JsonNode Doc(int id) => A("documents").FirstOrDefault(x => (int)x["id"] == id);
        JsonObject Item(JsonNode x)
        {
            var o = x.DeepClone().AsObject();
            o["currency_name"] = cur; o["currency_name_ar"] = curAr; o["price_orginal"] = x["old_price"]?.DeepClone();
            return o;
        }
        JsonObject News(JsonNode x)
        {
            var o = x.DeepClone().AsObject();
            o.Remove("date");
            o["FieldList"] = new JsonArray(new JsonObject { ["id"] = 1, ["field_title"] = "Date", ["label"] = "Date", ["type"] = "date", ["default_value"] = x["date"]?.DeepClone() });
            return o;
        }
        IEnumerable<JsonNode> NewsList(HttpContext c) => A("news")
            .Where(x => Q(c, "catalogue_id") == "" || (int)x["catalogue_id"] == int.Parse(Q(c, "catalogue_id"))).OrderByDescending(x => (string)x["date"]);
        object Catalogue(IEnumerable<JsonNode> items)
        {
            var list = items.Select(News).ToList();
            return new { CategoryModel = new { id = 1, catalogue_id = 1, category_title_en = "Legal news", category_title_ar = "الأخبار القانونية", count = list.Count, ItemList = list } };
        }
        string Host(HttpContext c) => $"{c.Request.Scheme}://{c.Request.Host}";
        decimal Tax(decimal t) => Math.Round(t * vat / 100m, 2, MidpointRounding.AwayFromZero);
        (decimal tot, decimal tax, decimal grand) Totals(Order o) { var t = o.Lines.Sum(l => l.price * l.quantity); return (t, Tax(t), t + Tax(t)); }
        string Issue(User u) { var t = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N"); st.Tokens[t] = u; return t; }
        User Auth(HttpContext c)
        {
            var h = c.Request.Headers.Authorization.ToString();
            return h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) && st.Tokens.TryGetValue(h[7..].Trim(), out var u) ? u : null;
        }
        IResult Denied() => Err(401, "Authorization has been denied for this request.");
        int Completed(User u) => new[] { u.full_name_en, u.phone, u.city, u.address_en }.All(s => !string.IsNullOrWhiteSpace(s)) && u.country_id > 0 ? 1 : 0;
        object Profile(User u) => new
        {
            u.Id, u.UserName, u.Email, u.full_name_en, u.full_name_ar, u.address_en, u.address_ar, u.city, u.country_id,
            country_name_en = (string)Country(u.country_id)?["country_en"], country_name_ar = (string)Country(u.country_id)?["country_ar"], u.phone, u.mobile,
            shipping_name = u.full_name_en, shipping_address = u.address_en, shipping_city = u.city, shipping_country_id = u.country_id,
            role_name = "Registered", is_approved = 1, Status = true, u.entry_date, is_data_completed = Completed(u)
        };
        void Fill(User u, JsonObject b)
        {
            u.full_name_en = S(b, "full_name_en") ?? u.full_name_en; u.full_name_ar = S(b, "full_name_ar") ?? u.full_name_ar;
            u.address_en = S(b, "address_en") ?? u.address_en; u.address_ar = S(b, "address_ar") ?? u.address_ar;
            u.city = S(b, "city") ?? u.city; u.phone = S(b, "phone") ?? u.phone; u.mobile = S(b, "mobile") ?? u.mobile;
            if (I(b, "country_id") > 0) u.country_id = I(b, "country_id");
        }
        object LineJson(HttpContext c, Order o, Line l)
        {
            var item = Service(l.item_id);
            var im = item == null ? new JsonObject() : Item(item);
            im["request_description"] = l.request;
            var total = l.price * l.quantity;
            return new
            {
                l.id, o.order_id, o.order_sid, o.session_id, l.item_id, l.inventory_id, sku_code = (string)item?["sku_code"], l.quantity, o.user,
                item_unit_price = l.price, total_price = total, discount = 0m, grand_total = total + Tax(total), outof_stock = 0, itemmodel = im,
                ImageFileList = new[] { Host(c) + (string)item?["img_file"] }, requestlist = new[] { l.request }, currencyname_en = cur + " ", currencyname_ar = curAr + " "
            };
        }
        object OrderJson(HttpContext c, Order o, string returnUrl = null)
        {
            var (tot, tax, grand) = Totals(o);
            return new
            {
                o.order_id, o.order_sid, o.session_id, o.user, o.guest_user_id, quantity = o.Lines.Sum(l => l.quantity), product_count = o.Lines.Count,
                o.country_id, shipping_country = o.shipping_country ?? "", shipping_name = o.shipping_name ?? "", shipping_address = o.shipping_address ?? "",
                shipping_city = o.shipping_city ?? "", email = o.email ?? "", phone_number = o.phone_number ?? "",
                o.payment_method, payment_method_text = o.payment_method == 6 ? "Credit Card" : "", total_price = tot, is_tax = vat > 0 ? 1 : 0, tax_amount = tax,
                shipping_charge = 0m, coupon_price = 0m, grand_total = grand, currency_name = cur, OrderDetailsList = o.Lines.Select(l => LineJson(c, o, l)).ToList(),
                o.order_date, o.is_confirmed, is_cancelled = 0, o.is_paid, returnUrl, paymentgateway_status = o.is_confirmed == 1 ? o.gateway : "",
                invoiceno = st.Invoices.FirstOrDefault(i => i.order == o)?.invoice_id ?? 0
            };
        }
        object InvoiceJson(Invoice i)
        {
            var o = i.order; var (t, x, g) = Totals(o);
            return new
            {
                i.invoice_id, i.invoice_sid, o.order_id, order_no = o.order_id.ToString(), invoice_no = i.invoice_id.ToString(), grand_total = g.ToString(), grandtotal = g.ToString(),
                totalprice = t.ToString(), sub_total = t.ToString(), vat_amt = x.ToString(), vat_percentage = vat.ToString(), o.is_paid, payment_method = "Credit Card", paymnt_mthd = o.payment_method, entry_date = i.entry_date.ToString("dd/MM/yyyy"),
                payment_date = o.paid_at?.ToString("dd/MM/yyyy") ?? "", user_id = o.user, currencyname = cur, o.shipping_name, o.shipping_address, o.shipping_city, o.shipping_country,
                o.country_id, o.email, phoneno = o.phone_number
            };
        }
        Order BySession(string s) => Guid.TryParse(s, out var g) && g != Guid.Empty ? st.Orders.LastOrDefault(o => o.session_id == g) : null;
        Order BySid(JsonObject b) => st.Orders.FirstOrDefault(o => o.order_sid == S(b, "order_sid")) ?? st.Orders.FirstOrDefault(o => I(b, "order_id") > 0 && o.order_id == I(b, "order_id"));
        Order Open(string user) => st.Orders.LastOrDefault(o => o.user == user && o.is_paid == 0);
        bool Registered(string id) => st.Users.Any(u => u.Id == id);
        void Claim(Order o, User u) { if (o.user != u.Id && !Registered(o.user)) o.user = u.Id; }
        void Ship(Order o, JsonObject b)
        {
            string N(string k) => string.IsNullOrWhiteSpace(S(b, k)) ? null : S(b, k);
            o.shipping_name = N("shipping_name") ?? o.shipping_name; o.email = N("email") ?? o.email; o.phone_number = N("phone_number") ?? o.phone_number;
            o.shipping_city = N("shipping_city") ?? o.shipping_city; o.shipping_address = N("shipping_address") ?? o.shipping_address;
            if (I(b, "country_id") > 0) { o.country_id = I(b, "country_id"); o.shipping_country = (string)Country(o.country_id)?["country_en"] ?? N("shipping_country"); }
            if (I(b, "payment_method") > 0) o.payment_method = I(b, "payment_method");
        }

        // Account
        app.MapPost("/api/login", async (HttpContext c) =>
        {
            var f = await c.Request.ReadFormAsync();
            string name = f["username"], pw = f["password"];
            lock (st)
            {
                var u = st.Users.FirstOrDefault(x => Eq(x.UserName, name) || Eq(x.Email, name));
                if (u?.Password == null || u.Password != pw) return Err(400, "The user name or password is incorrect.");
                return Ok(new
                {
                    access_token = Issue(u), token_type = "bearer", expire_in = 86399, expires = DateTime.UtcNow.AddDays(1), userName = u.UserName, userid = u.Id,
                    rolename = "Registered", u.Email, session_sid = Open(u.Id)?.session_id ?? Guid.Empty
                });
            }
        });
        app.MapPost("/api/login/addnewuser", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                string name = S(b, "UserName")?.Trim(), mail = S(b, "Email")?.Trim(), pw = S(b, "Password");
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(mail) || string.IsNullOrEmpty(pw)) return Err(400, "User name, e-mail and password are required.");
                if (pw != S(b, "ConfirmPassword")) return Err(400, "The password and confirmation password do not match.");
                if (st.Users.Any(u => Eq(u.UserName, name))) return Err(400, $"The user name {name} is already taken.");
                if (st.Users.Any(u => Eq(u.Email, mail))) return Err(400, $"The e-mail {mail} is already registered.");
                var nu = new User { Id = Guid.NewGuid().ToString(), UserName = name, Email = mail, Password = pw };
                Fill(nu, b);
                st.Users.Add(nu);
                return Ok(Profile(nu));
            }
        });
        app.MapGet("/api/login/getprofiledetails", (HttpContext c) => { lock (st) { var u = Auth(c); return u == null ? Denied() : Ok(Profile(u)); } });
        app.MapPost("/api/login/updateprofile", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                var u = Auth(c);
                if (u == null) return Denied();
                var mail = S(b, "Email")?.Trim();
                if (!string.IsNullOrEmpty(mail) && st.Users.Any(x => x != u && Eq(x.Email, mail))) return Err(400, $"The e-mail {mail} is already registered.");
                if (!string.IsNullOrEmpty(mail)) u.Email = mail;
                Fill(u, b);
                return Ok(Profile(u));
            }
        });
        app.MapPost("/api/login/changepassword", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                var u = Auth(c);
                if (u == null) return Denied();
                if (string.IsNullOrEmpty(S(b, "NewPassword"))) return Err(400, "The new password is required.");
                if (S(b, "NewPassword") != S(b, "ConfirmNewPassword")) return Err(400, "The new password and confirmation password do not match.");
                u.Password = S(b, "NewPassword");
                return Results.Ok();
            }
        });
        app.MapGet("/api/login/ForgotPassword", (HttpContext c) =>
        {
            lock (st)
            {
                var u = st.Users.FirstOrDefault(x => Eq(x.Email, Q(c, "email").Trim()));
                if (u == null) return Err(404, "No account is registered with this e-mail.");
                st.ResetRequests.Add((u.Email, Guid.NewGuid(), DateTime.Now));
                return Results.Ok();
            }
        });
        app.MapPost("/api/login/GetGoogleloginToken", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                string gid = S(b, "id"), mail = S(b, "email");
                if (string.IsNullOrEmpty(gid)) return Err(400, "The Google account id is required.");
                var u = st.Users.FirstOrDefault(x => x.GoogleId == gid) ?? (string.IsNullOrEmpty(mail) ? null : st.Users.FirstOrDefault(x => Eq(x.Email, mail)));
                if (u == null) st.Users.Add(u = new User { Id = Guid.NewGuid().ToString(), UserName = mail ?? gid, Email = mail, full_name_en = S(b, "name"), full_name_ar = S(b, "name") });
                u.GoogleId = gid;
                return Ok(new
                {
                    id = gid, email = u.Email, verified_email = true, name = u.full_name_en, given_name = S(b, "given_name"), family_name = S(b, "family_name"),
                    picture = S(b, "picture"), access_token = Issue(u), userid = u.Id, is_data_completed = Completed(u)
                });
            }
        });

        // Orders and invoices history
        app.MapGet("/api/login/listordersbyuserid", (HttpContext c) =>
        {
            lock (st)
            {
                var u = Auth(c);
                return u == null ? Denied() : Ok(st.Orders.Where(o => o.user == u.Id && o.Lines.Count > 0).OrderByDescending(o => o.order_id).Select(o => OrderJson(c, o)).ToList());
            }
        });
        app.MapGet("/api/login/getorderdetailsbyuserid", (HttpContext c) =>
        {
            lock (st)
            {
                var u = Auth(c);
                if (u == null) return Denied();
                var o = st.Orders.FirstOrDefault(x => x.order_sid == Q(c, "order_sid") && x.user == u.Id);
                return o == null ? Err(404, "Order not found.") : Ok(OrderJson(c, o));
            }
        });
        app.MapGet("/api/login/listinvoicesbyuserid", (HttpContext c) =>
        {
            lock (st)
            {
                var u = Auth(c);
                return u == null ? Denied() : Ok(st.Invoices.Where(i => i.order.user == u.Id).OrderByDescending(i => i.invoice_id).Select(InvoiceJson).ToList());
            }
        });
        app.MapGet("/api/login/getinvoicedetailsbyuserid", (HttpContext c) =>
        {
            lock (st)
            {
                var u = Auth(c);
                if (u == null) return Denied();
                var i = st.Invoices.FirstOrDefault(x => (x.invoice_sid == Q(c, "invoice_id") || x.invoice_id.ToString() == Q(c, "invoice_id")) && x.order.user == u.Id);
                if (i == null) return Err(404, "Invoice not found.");
                var o = i.order; var (t, x, g) = Totals(o);
                return Ok(new
                {
                    i.invoice_id, o.order_id, total = t.ToString(), grand_total = g.ToString(), tax_amount = x.ToString(), shipping_charge = "0", coupon_price = "0",
                    vat_percentage = vat.ToString(), o.payment_method, payment_method_text = o.payment_method == 6 ? "Credit Card" : "", payment_date = o.paid_at?.ToString("dd/MM/yyyy") ?? "",
                    o.shipping_name, o.shipping_city, o.shipping_address, o.shipping_country, phone = o.phone_number, username = u.UserName,
                    Orderlist = o.Lines.Select(l => LineJson(c, o, l)).ToList()
                });
            }
        });

        // Catalogue
        app.MapGet("/api/items/listlatestarrivals", () => Ok(A("services").OrderByDescending(x => (int)x["id"]).Take((int)st.Data["latest_count"]).Select(Item).ToList()));
        app.MapGet("/api/items/ListAllItems", () => Ok(A("services").Select(Item).ToList()));
        app.MapGet("/api/items/getitemdetails", (HttpContext c) =>
            Service(int.TryParse(Q(c, "id"), out var id) ? id : 0) is JsonNode x ? Ok(Item(x)) : Err(404, "Service not found."));
        app.MapGet("/api/cms/GetLatestFeauturedNews", (HttpContext c) => Ok(Catalogue(NewsList(c).Where(x => (bool)x["is_featured"]))));
        app.MapGet("/api/cms/GetallNews", (HttpContext c) => Ok(Catalogue(NewsList(c))));
        app.MapGet("/api/cms/GetCatalogueItemDetails", (HttpContext c) =>
            A("news").FirstOrDefault(x => ((int)x["id"]).ToString() == Q(c, "item")) is JsonNode x ? Ok(News(x)) : Err(404, "News item not found."));
        app.MapGet("/api/cms/GetDocumentInfo", () =>
        {
            var o = new JsonObject();
            foreach (var d in A("documents")) o[(string)d["key"]] = d["id"].DeepClone();
            return Ok(o);
        });
        app.MapGet("/api/cms/GetDocumentDetails", (HttpContext c) =>
        {
            if (Doc(int.TryParse(Q(c, "id"), out var id) ? id : 0) is not JsonNode d) return Err(404, "Document not found.");
            var url = "/documents/" + id;
            return Ok(new
            {
                id, doc_title = (string)d["page_title"], page_title = (string)d["page_title"], page_desc = (string)d["page_desc"], language = (int)d["language"],
                language_name = (int)d["language"] == 2 ? "Arabic" : "English", is_publish = 1, visible = 1, url, friendly_url = url, list = new[] { new { id, url } }
            });
        });
        app.MapGet("/documents/{id:int}", (int id) =>
            Doc(id) is JsonNode d ? Html((string)d["page_title"], (string)d["page_desc"], (int)d["language"] == 2 ? "ar" : "en") : Err(404, "Document not found."));
        app.MapGet("/images/{name}", (string name) =>
            Results.Text($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"120\" height=\"120\"><rect width=\"120\" height=\"120\" fill=\"#3a99d7\"/><text x=\"60\" y=\"64\" font-size=\"10\" text-anchor=\"middle\" fill=\"#fff\">{WebUtility.HtmlEncode(name)}</text></svg>", "image/svg+xml"));

        // Contact and shipping
        app.MapGet("/api/contact/GetContactDetails", () => Ok(A("locations")));
        app.MapPost("/api/contact/SubmitContact", async (HttpContext c) =>
        {
            var b = await Body(c);
            b["received"] = DateTime.Now;
            lock (st) st.Messages.Add(b);
            return Results.Ok();
        });
        app.MapGet("/api/shipping/listshippingcountries", () => Ok(A("countries")));
        app.MapGet("/api/Shipping/GetShippingDetails", (HttpContext c) =>
        {
            lock (st)
            {
                var o = st.Orders.FirstOrDefault(x => x.order_sid == Q(c, "order_sid"));
                if (o == null) return Err(404, "Order not found.");
                var u = st.Users.FirstOrDefault(x => x.Id == Q(c, "user")) ?? st.Users.FirstOrDefault(x => x.Id == o.user) ?? new User();
                var cid = o.country_id > 0 ? o.country_id : u.country_id;
                return Ok(new
                {
                    is_cashondelivery = 0, shipping_name = o.shipping_name ?? u.full_name_en, u.full_name_en, shipping_city = o.shipping_city ?? u.city, u.city,
                    country_id = cid, country_name_en = (string)Country(cid)?["country_en"], country_name_ar = (string)Country(cid)?["country_ar"],
                    shipping_address = o.shipping_address ?? u.address_en, u.address_en, Email = o.email ?? u.Email, phone = o.phone_number ?? u.phone
                });
            }
        });

        // Cart and orders
        app.MapPost("/api/items/addtocart", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                if (Service(I(b, "id")) is not JsonNode item) return Err(404, "Service not found.");
                var o = BySession(S(b, "session_id"));
                if (o != null && o.is_paid == 1) o = null;
                if (o?.is_confirmed == 1) return Err(400, "You cannot update a confirmed order. Please complete the payment process as selected");
                if (o == null)
                {
                    var sid = Guid.TryParse(S(b, "session_id"), out var g) && g != Guid.Empty && BySession(S(b, "session_id")) == null ? g : Guid.NewGuid();
                    st.Orders.Add(o = new Order { order_id = ++st.NextId, order_sid = Guid.NewGuid().ToString(), session_id = sid, user = S(b, "user") });
                }
                if (Registered(S(b, "user"))) Claim(o, st.Users.First(u => u.Id == S(b, "user")));
                o.Lines.Add(new Line
                {
                    id = ++st.NextId, item_id = (int)item["id"], inventory_id = (int)item["inventory_id"], quantity = Math.Max(1, I(b, "quantity")),
                    price = item["price"].GetValue<decimal>(), request = S(b, "request_description")
                });
                return Ok(OrderJson(c, o));
            }
        });
        app.MapGet("/api/shoppingcart/GetLatestSessionbyUserid", (HttpContext c) => { lock (st) return Ok(Open(Q(c, "userid"))?.session_id.ToString() ?? ""); });
        app.MapGet("/api/shoppingCart/getshoppingcartdetails", (HttpContext c) =>
        {
            lock (st)
                return BySession(Q(c, "session_sid")) is Order o ? Ok(OrderJson(c, o)) : Ok(new { user = Q(c, "user"), OrderDetailsList = Array.Empty<object>() });
        });
        app.MapGet("/api/shoppingCart/getshoppingcartdetailsforloggeduser", (HttpContext c) =>
        {
            lock (st)
            {
                var u = Auth(c);
                if (u == null) return Denied();
                var o = BySession(Q(c, "session_id"));
                if (o != null && o.user != u.Id && Registered(o.user)) o = null;
                if (o != null) Claim(o, u);
                o ??= Open(u.Id);
                return o == null ? Ok(new { user = u.Id, OrderDetailsList = Array.Empty<object>() }) : Ok(OrderJson(c, o));
            }
        });
        app.MapPost("/api/ShoppingCart/removeitem", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                var o = st.Orders.FirstOrDefault(x => x.Lines.Any(l => l.id == I(b, "id")));
                if (o == null) return Err(404, "Cart line not found.");
                if (o.is_confirmed == 1) return Err(400, "You cannot delete a confirmed order.");
                o.Lines.RemoveAll(l => l.id == I(b, "id"));
                return Ok(OrderJson(c, o));
            }
        });
        app.MapPost("/api/ShoppingCart/createordercalculation", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                var u = Auth(c);
                if (u == null) return Denied();
                var o = BySid(b);
                if (o != null) Claim(o, u);
                if (o == null || o.user != u.Id) return Err(404, "Order not found.");
                if (o.Lines.Count == 0) return Err(400, "The cart is empty.");
                Ship(o, b);
                return Ok(OrderJson(c, o));
            }
        });
        app.MapPost("/api/ShoppingCart/createordercalculationforguest", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                var o = BySid(b);
                if (o == null) return Err(404, "Order not found.");
                if (o.Lines.Count == 0) return Err(400, "The cart is empty.");
                Ship(o, b);
                o.guest_user_id = string.IsNullOrEmpty(S(b, "guest_user_id")) ? o.guest_user_id ?? o.user : S(b, "guest_user_id");
                return Ok(OrderJson(c, o));
            }
        });
        app.MapPost("/api/ShoppingCart/UpdateShippingAddress", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                var o = BySid(b);
                if (o == null) return Err(404, "Order not found.");
                Ship(o, b);
                return Ok(OrderJson(c, o));
            }
        });
        app.MapPost("/api/ShoppingCart/CheckOut", async (HttpContext c) =>
        {
            var b = await Body(c);
            lock (st)
            {
                var o = BySid(b);
                if (o == null) return Err(404, "Order not found.");
                if (o.Lines.Count == 0) return Err(400, "The cart is empty.");
                if (o.is_paid == 1) return Err(400, "This order is already paid.");
                Ship(o, b);
                if (o.is_confirmed == 0) { o.is_confirmed = 1; o.order_date = DateTime.Now; }
                if (!st.Invoices.Any(i => i.order == o)) st.Invoices.Add(new Invoice { invoice_id = ++st.NextId, invoice_sid = Guid.NewGuid().ToString(), order = o });
                return Ok(OrderJson(c, o, Host(c) + "/payment/" + o.order_sid));
            }
        });

        // Billing stand-in: the card-payment page and the gateway status
        app.MapGet("/payment/{sid}", (string sid) =>
        {
            lock (st)
            {
                var o = st.Orders.FirstOrDefault(x => x.order_sid == sid && x.is_confirmed == 1);
                return o == null ? Err(404, "Order not found.") : Html("Card payment",
                    $"<p>Order No: {o.order_id}</p><p>Amount: {cur} {Totals(o).grand}</p><p>Status: {o.gateway}</p><p>The payment is taken by the card gateway; this page shows its state.</p>");
            }
        });
        app.MapGet("/api/shoppingcart/GetOrderstatusofpaymentGateway", (HttpContext c) =>
        {
            lock (st)
            {
                var o = st.Orders.FirstOrDefault(x => x.order_sid == Q(c, "order_sid"));
                if (o == null) return Err(404, "Order not found.");
                return o.is_confirmed == 1 ? Ok(o.gateway) : Err(404, "No payment has been started for this order.");
            }
        });

        // Version check
        app.MapGet("/api/administration/VerifyMandatoryAppVersion", () => Ok(st.Data["versions"]));
        app.MapGet("/api/administration/VerifyMandatoryAppVersionforios", () => Ok(st.Data["versions"]));
        return app;
    }
}
