/*
 * Plain data types for a shop, catalogue and content client. Each class is a set of
 * auto-properties with no logic except the register convenience constructor and the shared static
 * values in constants. Many classes carry paired _en and _ar fields, so one instance holds both
 * text variants. Several classes also hold a List of their own type, so one object can carry a
 * single record plus a collection of siblings. Only settings and Language carry SQLite attributes,
 * and order and invoice types link through shared order_id and invoice_id values and through
 * order_details lists.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Xamarin.Essentials;

namespace DrasaVel.Models
{
	namespace ecommerce
	{
		#region Products
		/// <summary>
		/// Product record that also carries the catalogue category, option lists, the chosen
		/// options and per-user or per-session values. Every reference-type property, including the
		/// lists, starts as null until a caller assigns it.
		/// </summary>
		public class items
		{
			/// <summary>
			/// A list of the same type lets one instance act as both a single product and a
			/// container for a page of products. It is null on a new instance, so Add needs an
			/// assigned list first.
			/// </summary>
			public List<items> list { get; set; }
			public int id { get; set; }
			public string product_name_en { get; set; }
			public string product_name_url_en { get; set; }
			public string producturl_en { get; set; }
			public string producturl_ar { get; set; }
			public string product_name_url_ar { get; set; }
			public string product_name_ar { get; set; }
			public string description_en { get; set; }
			public string description_ar { get; set; }
			public string img_file { get; set; }
			/// <summary>
			/// Decimal here is System.Decimal, the same type as decimal. price, price_orginal and
			/// old_price are independent. Nothing in this type derives one from another, so any
			/// relation between them must be set by whoever fills the object.
			/// </summary>
			public Decimal price { get; set; }
			/// <summary>
			/// The formatted currency strings are separate from the numeric price fields. Changing
			/// price does not update them, so both must be set together to stay consistent.
			/// </summary>
			public string price_currency_en { get; set; }
			public string price_currency_ar { get; set; }
			public string price_orginalcurrency_en { get; set; }
			public string price_orginalcurrency_ar { get; set; }
			public Decimal price_orginal { get; set; }
			public Decimal old_price { get; set; }
			public string currency_name { get; set; }
			public string currency_name_ar { get; set; }
			public bool is_featured { get; set; }
			/// <summary>
			/// quantity is nullable, so null is distinct from 0. Reading .Value while it is null
			/// throws InvalidOperationException; HasValue or ?? avoid that.
			/// </summary>
			public int? quantity { get; set; }
			public string sku_code { get; set; }
			/// <summary>
			/// is_visible, is_reg, is_profileid and is_options_available are ints while is_featured
			/// and is_offer are bools. Tests on the int flags compare against numbers, not true or
			/// false.
			/// </summary>
			public int is_visible { get; set; }
			public int brand_id { get; set; }
			public Boolean is_offer { get; set; }
			public int category_id { get; set; }
			public int is_options_available { get; set; }
			public string category_en { get; set; }
			public string category_ar { get; set; }
			public string categoryurl_ar { get; set; }
			public string categoryurl_en { get; set; }
			public int inventory_id { get; set; }
			public string option1_name_en { get; set; }
			public string option2_name_en { get; set; }
			public string option1_name_ar { get; set; }
			public string option2_name_ar { get; set; }
			/// <summary>
			/// The two option lists sit beside the plain int fields selected_option1 and
			/// selected_option2. Nothing in this type checks that a selected value matches an
			/// option_id in these lists.
			/// </summary>
			public List<ProductOptions> Option1List { set; get; }
			public List<ProductOptions> Option2List { set; get; }
			public List<string> ImageList { set; get; }
			public string user { get; set; }
			/// <summary>
			/// session_id as a Guid and sesionid as a string are independent properties. Setting
			/// one does not update the other.
			/// </summary>
			public Guid session_id { get; set; }
			public string sesionid { get; set; }
			public int is_profileid { get; set; }
			public int iBaseCurrency { get; set; }
			public int is_reg { get; set; }
			public int selected_option2 { get; set; }
			public int selected_option1 { get; set; }
			public string applicationid { get; set; }
			public string requirements_en { get; set; }
			public string requirements_ar { get; set; }
			public string request_description { get; set; }
			public bool is_errorpopupvisible { get; set; }
		}
		/// <summary>
		/// One selectable option value with a numeric id and two text variants. items holds these
		/// in Option1List and Option2List.
		/// </summary>
		public class ProductOptions
		{
			public int option_id { get; set; }
			public string option_value_en { get; set; }
			public string option_value_ar { get; set; }
		}
		/// <summary>
		/// Category record that also has product name, description and price fields. price is a
		/// string here but a Decimal in items, so copying between the two needs parsing or
		/// formatting.
		/// </summary>
		public class category
		{
			public int category_id { get; set; }
			public string category_en { get; set; }
			public string category_ar { get; set; }
			public string banner_img { get; set; }
			public string img_file { get; set; }
			public string price { get; set; }
			public string categoryurl_en { get; set; }
			public string categoryurl_ar { get; set; }
			public string product_name_en { get; set; }
			public string product_name_ar { get; set; }
			public string description_en { get; set; }
			public string description_ar { get; set; }
			public int id { get; set; }
			public List<category> list { get; set; }
		}
		/// <summary>
		/// The SQLite attributes shape this class as a local table row. With PrimaryKey and
		/// AutoIncrement on Id, SQLite assigns Id when a row is inserted. Each other public
		/// read-write property becomes a column.
		/// </summary>
		public class settings
		{
			[PrimaryKey, AutoIncrement]
			public int Id { get; set; }
			public string access_token { get; set; }
			public string error_description { get; set; }
			public string userName { get; set; }
			/// <summary>
			/// expires and expire_in are stored separately. Nothing in this type computes one from
			/// the other.
			/// </summary>
			public DateTime expires { get; set; }
			public int expire_in { get; set; }
			public string rolename { get; set; }
			public string userid { get; set; }
			public string password { get; set; }
			/// <summary>
			/// profile_sid and session_sid are Guids set by callers. This type does not generate
			/// them.
			/// </summary>
			public Guid profile_sid { get; set; }
			public Guid session_sid { get; set; }
			public bool remember { get; set; }
			public string googleuserid { get; set; }
			public string Email { get; set; }
			/// <summary>
			/// loginmode and is_google_user are independent fields. Nothing here ties a loginmode
			/// value to the Google flag or to googleuserid.
			/// </summary>
			public int loginmode { get; set; }
			public string shipping_name { get; set; }
			public string phone_number { get; set; }
			public string personal_email { get; set; }
			public string shipping_city { get; set; }
			public string shipping_address { get; set; }
			public int country_id { get; set; }
			public bool is_google_user { get; set; }
			/// <summary>
			/// The initializer gives each new instance the value "1.0" until a caller or a database
			/// load assigns another. As a string, a plain ordinal comparison orders "1.10" before
			/// "1.9".
			/// </summary>
			public string versioninapp { get; set; } = "1.0";
		}
		/// <summary>
		/// Single-column local table for a language choice, keyed by an auto-assigned Id. lang has
		/// no uniqueness attribute, so inserting twice produces two rows.
		/// </summary>
		public class Language
		{
			[PrimaryKey, AutoIncrement]
			public int Id { get; set; }
			public string lang { get; set; }
		}
		/// <summary>
		/// Lookup row for a country. register.CountriesList holds a collection of these, and the
		/// numeric country_id matches the int country fields on other types.
		/// </summary>
		public class Countries
		{
			public int country_id { get; set; }
			public string country_code { get; set; }
			public string country_en { get; set; }
			public string country_ar { get; set; }
		}
		/// <summary>
		/// Account and profile form model, with separate fields for personal, login,
		/// password-change and shipping data. The two constructors fill either nothing or the core
		/// sign-up subset.
		/// </summary>
		public class register
		{
			public int errorflag { get; set; }
			public string Id { get; set; }
			public int is_approved { get; set; }
			public string full_name_en { get; set; }
			public string full_name_ar { get; set; }
			public string address_en { get; set; }
			public string address_ar { get; set; }
			public string city { get; set; }
			public int country_id { get; set; }
			public string country_name_en { get; set; }
			public string country_name_ar { get; set; }
			public string CountryName { get; set; }
			public string phone { get; set; }
			public string mobile { get; set; }
			public string Email { get; set; }
			public string UserName { get; set; }
			public string Password { get; set; }
			public string ConfirmPassword { get; set; }
			public bool Status { get; set; }
			public string NewPassword { get; set; }
			public string ConfirmNewPassword { get; set; }
			public int RoleId { get; set; }
			public string role_name { get; set; }
			public string shipping_name { get; set; }
			public string shipping_address { get; set; }
			public string ShippingCountry { get; set; }
			public int shipping_country_id { get; set; }
			public int index { get; set; }
			public string shipping_city { get; set; }
			public DateTime entry_date { get; set; }
			public bool isshipping_addresssame { get; set; }
			public int is_not_shippingcountry { get; set; }
			public string applicationid { get; set; }
			public int is_cashondelivery { get; set; }
			public int is_data_completed { get; set; }
			public List<Countries> CountriesList { get; set; }
			/// <summary>
			/// Declaring the other constructor removes the compiler-supplied default, so this empty
			/// one keeps new register() and any code that needs a parameterless constructor
			/// working.
			/// </summary>
			public register()
			{
			}
			/// <summary>
			/// Copies each input into every field that shares its value. FullName goes to
			/// full_name_en, full_name_ar and shipping_name, and Address goes to address_en,
			/// address_ar and shipping_address. City fills city and shipping_city, CountryId fills
			/// country_id and shipping_country_id, and Phone "555" makes both phone and mobile
			/// "555". Fields not listed keep their defaults, so RoleId is 0 and
			/// isshipping_addresssame is false.
			/// </summary>
			public register(string Email, string UserName, string Password, string ConfirmPassword, string FullName, string Phone, string City, string Address, int CountryId)
			{
				// The parameters Email, UserName, Password and ConfirmPassword share their names
				// with properties. this. is required, because without it each assignment would
				// store the parameter back into itself and leave the property unset.
				this.Email = Email;
				full_name_en = FullName;
				full_name_ar = FullName;
				address_en = Address;
				address_ar = Address;
				city = City;
				country_id = CountryId;
				phone = Phone;
				mobile = Phone;
				this.UserName = UserName;
				// role_name is always the fixed text "Registered" from this constructor, while
				// RoleId is not set here. The two are not linked.
				role_name = "Registered";
				shipping_name = FullName;
				shipping_address = Address;
				shipping_country_id = CountryId;
				shipping_city = City;
				this.Password = Password;
				// Password and ConfirmPassword are both stored as given. No comparison between
				// them happens in this constructor.
				this.ConfirmPassword = ConfirmPassword;
			}
		}
		/// <summary>
		/// Invoice view record. Most money values are strings: grand_total, grandtotal, sub_total,
		/// taxable_amt, vat_amt, couponamount, giftcardamount and totalpurchaseamt. Only
		/// couponoffer and shippingcharge are decimal, so any arithmetic needs parsing first.
		/// </summary>
		public class invoices
		{
			public int invoice_id { get; set; }
			public int order_id { get; set; }
			public string order_no { get; set; }
			public string invoice_no { get; set; }
			public int is_email_sent { get; set; }
			public string entry_user_name { get; set; }
			public string grand_total { get; set; }
			/// <summary>
			/// is_paid, paidflag, unpaidflag and paid_status_text are four independent fields.
			/// Nothing here keeps them consistent, so both bool flags can be true or both false at
			/// once.
			/// </summary>
			public int is_paid { get; set; }
			public bool paidflag { get; set; }
			public bool unpaidflag { get; set; }
			public string paid_status_text { get; set; }
			public int currency_id { get; set; }
			public string invoice_sid { get; set; }
			public int is_product { get; set; }
			public int Is_tax { get; set; }
			public string status_text { get; set; }
			public string invoice_status { get; set; }
			public string originalInoviceId { get; set; }
			public int payment_status { get; set; }
			public string shipping_status { get; set; }
			public string shipping_comp { get; set; }
			public string shipping_country { get; set; }
			public string shipping_country_ar { get; set; }
			public string shipping { get; set; }
			public string tracking_no { get; set; }
			public string vat_percentage { get; set; }
			public string taxable_amt { get; set; }
			public string vat_amt { get; set; }
			public string payment_method { get; set; }
			/// <summary>
			/// payment_method is text and paymnt_mthd is a number. These are separate properties
			/// with no conversion between them.
			/// </summary>
			public int paymnt_mthd { get; set; }
			public string full_name_en { get; set; }
			public string full_name_ar { get; set; }
			public string address { get; set; }
			public string email { get; set; }
			public string phoneno { get; set; }
			public decimal couponoffer { get; set; }
			public string couponamount { get; set; }
			public string couponcode { get; set; }
			public string giftcardcoupon { get; set; }
			public string giftcardamount { get; set; }
			public string totalpurchaseamt { get; set; }
			public string user_id { get; set; }
			/// <summary>
			/// grandtotal is a second property beside grand_total. Setting one leaves the other
			/// unchanged.
			/// </summary>
			public string grandtotal { get; set; }
			public string totalprice { get; set; }
			public string payment_date { get; set; }
			public string related_invoice { get; set; }
			public string type { get; set; }
			public string transaction_no { get; set; }
			public string currencyname { get; set; }
			public string company_name { get; set; }
			public string vat_registration_no { get; set; }
			public decimal shippingcharge { get; set; }
			public string shipping_name { get; set; }
			public string shipping_address { get; set; }
			public string shipping_city { get; set; }
			public string sub_total { get; set; }
			public string mobile { get; set; }
			public string city { get; set; }
			public int country_id { get; set; }
			public string country_name { get; set; }
			public string entry_date { get; set; }
			public string update_date { get; set; }
			/// <summary>
			/// The StringBuilder is a mutable object shared by reference. Any code holding the same
			/// invoices instance sees appends made through it, and it is null until assigned.
			/// </summary>
			public StringBuilder invoiceidstr { get; set; }
			public string weburl { get; set; }
			public string entrydate { get; set; }
			public string IpAddress { get; set; }
			public string fivedigit_invoice { get; set; }
			public int errorflag { get; set; }
			public string username { get; set; }
		}
		/// <summary>
		/// Order header with decimal totals, delivery and contact data, status flags and the line
		/// items in OrderDetailsList.
		/// </summary>
		public class orders
		{
			public int order_details_id { get; set; }
			public int quantity { get; set; }
			/// <summary>
			/// iBaseCurrency is a string here but an int in items. Moving the value between the two
			/// types needs conversion.
			/// </summary>
			public string iBaseCurrency { get; set; }
			public int order_id { get; set; }
			public string order_sid { get; set; }
			public int index { get; set; }
			public string user { get; set; }
			public int country_id { get; set; }
			public string shipping_country { get; set; }
			/// <summary>
			/// payment_method is an int here but a string in invoices. The text form lives
			/// separately in payment_method_text and paymentmethodtext.
			/// </summary>
			public int payment_method { get; set; }
			public string payment_method_text { get; set; }
			public string shipping_name { get; set; }
			public string shipping_address { get; set; }
			public string shipping_city { get; set; }
			public string email { get; set; }
			public string phone_number { get; set; }
			public Guid session_id { get; set; }
			/// <summary>
			/// total_price and total_price_str are independent. The string is not recomputed when
			/// the decimal changes.
			/// </summary>
			public decimal total_price { get; set; }
			public string total_price_str { get; set; }
			public int product_count { get; set; }
			public int outof_stock { get; set; }
			public string guest_user_id { get; set; }
			public int is_tax { get; set; }
			public decimal tax_amount { get; set; }
			public decimal shipping_charge { get; set; }
			/// <summary>
			/// grand_total is not computed from total_price, tax_amount, shipping_charge or
			/// coupon_price in this type. A freshly created orders has all of them at 0 until a
			/// caller sets them.
			/// </summary>
			public decimal grand_total { get; set; }
			public decimal coupon_price { get; set; }
			public string currency_name { get; set; }
			public int is_coupon_used { get; set; }
			public int invalid_coupon { get; set; }
			public string coupon_code { get; set; }
			public string paymentmethodtext { get; set; }
			public int invalid_product { get; set; }
			/// <summary>
			/// Line items for the order; the list is null until assigned. Each order_details also
			/// carries its own order_id and order_sid.
			/// </summary>
			public List<order_details> OrderDetailsList { get; set; }
			public int is_success { get; set; }
			public int item_not_available { get; set; }
			public DateTime order_date { get; set; }
			public int is_confirmed { get; set; }
			public int is_cancelled { get; set; }
			/// <summary>
			/// is_pending and is_notpending are two separate bools. Neither is derived from the
			/// other, so both can be true or both false.
			/// </summary>
			public bool is_pending { get; set; }
			public bool is_notpending { get; set; }
			public string confirmed_status { get; set; }
			public int is_paid { get; set; }
			public int errorflag { get; set; }
			public string applicationid { get; set; }
			public int is_cashondelivery { get; set; }
			public string returnUrl { get; set; }
			public string paymentgateway_status { get; set; }
			public int invoiceno { get; set; }
			public string username { get; set; }
		}
		/// <summary>
		/// One order line. It is reused by orders.OrderDetailsList and invoice_details.Orderlist.
		/// </summary>
		public class order_details
		{
			public int id { get; set; }
			public int order_id { get; set; }
			public string order_sid { get; set; }
			public Guid session_id { get; set; }
			public int item_id { get; set; }
			public int inventory_id { get; set; }
			public string sku_code { get; set; }
			public int quantity { get; set; }
			public string user { get; set; }
			/// <summary>
			/// item_unit_price, total_price, discount and grand_total are stored as given. No
			/// quantity-times-price or discount arithmetic happens in this type.
			/// </summary>
			public decimal item_unit_price { get; set; }
			public decimal total_price { get; set; }
			public string total_price_strlist { get; set; }
			public string total_price_str_en { get; set; }
			public string total_price_str_ar { get; set; }
			public decimal discount { get; set; }
			public decimal grand_total { get; set; }
			public string grand_total_str_en { get; set; }
			public string grand_total_str_ar { get; set; }
			public int outof_stock { get; set; }
			/// <summary>
			/// Embeds a full product record. It is null until assigned, so reading itemmodel.price
			/// on a new line throws NullReferenceException.
			/// </summary>
			public items itemmodel { get; set; }
			public string applicationid { get; set; }
			public List<string> ImageFileList { get; set; }
			public List<string> requestlist { get; set; }
			public string currencyname_en { get; set; }
			public string currencyname_ar { get; set; }
		}
		/// <summary>
		/// Invoice breakdown whose amounts (total, grand_total, shipping_charge, coupon_price,
		/// tax_amount) are strings, unlike the decimal fields in orders. Copying values across
		/// needs formatting.
		/// </summary>
		public class invoice_details
		{
			public int invoice_id { get; set; }
			public int order_id { get; set; }
			public int coupon_id { get; set; }
			public string coupon_code { get; set; }
			public string total { get; set; }
			public string grand_total { get; set; }
			public string shipping_charge { get; set; }
			public string coupon_price { get; set; }
			public string tax_amount { get; set; }
			public int is_email_sent { get; set; }
			public string vat_percentage { get; set; }
			public int payment_method { get; set; }
			public string payment_method_text { get; set; }
			public string payment_date { get; set; }
			public string shipping_name { get; set; }
			public string shipping_city { get; set; }
			public string shipping_address { get; set; }
			public string shipping_company { get; set; }
			public string shipping_company_ar { get; set; }
			public string shipping_status { get; set; }
			public string shipping_status_ar { get; set; }
			public string tracking_no { get; set; }
			public string shipping_country { get; set; }
			public string phone { get; set; }
			public int errorflag { get; set; }
			public List<order_details> Orderlist { get; set; }
			public string username { get; set; }
		}
		/// <summary>
		/// Process-wide values held as public static fields rather than const or readonly. Any
		/// assignment at run time changes the value for every later reader.
		/// </summary>
		public class constants
		{
			public static bool IsDev = true;
			/// <summary>
			/// Color.FromArgb with three arguments builds an opaque color (alpha 255) from red 58,
			/// green 153 and blue 215. Color here is System.Drawing.Color.
			/// </summary>
			public static Color backgroundcolor = Color.FromArgb(58, 153, 215);
			public static Color mainTextcolor = Color.White;
			public static int loginiconheight = 120;
			/// <summary>
			/// loginurl is a mutable static string, so code that reassigns it redirects every later
			/// read of the login address.
			/// </summary>
			public static string loginurl = "https://app-backend.example/api/login";
		}
		#endregion
		#region Catalogue
		/// <summary>
		/// Page model that bundles one of each catalogue type, list and single, plus a page-type
		/// string. Each member is null until assigned.
		/// </summary>
		public class CatalogueVM
		{
			public Catalogue_Items CatalogueModel { set; get; }
			public string strPageType { get; set; }
			public CataloguesViewModel CatalogueviewModel { get; set; }
			public Catalogue_CategoryModel CategoryModel { get; set; }
			public List<Catalogue_CategoryModel> CategoryList { get; set; }
			public Catalogue_ItemModel CatalogueItem { get; set; }
		}
		/// <summary>
		/// Catalogue item with its field template list. is_visible is a bool here, while
		/// CataloguesViewModel.is_visible is an int.
		/// </summary>
		public class Catalogue_Items
		{
			public List<string> imagelist { set; get; }
			public int id { get; set; }
			public int image_id { get; set; }
			public int catalogue_id { get; set; }
			public int category_id { get; set; }
			public int control_id { get; set; }
			public int is_required { get; set; }
			public int template_id { get; set; }
			public int image_count { get; set; }
			public string item_en { get; set; }
			public string item_ar { get; set; }
			public string description_en { get; set; }
			public string description_ar { get; set; }
			public string updatedurl_en { get; set; }
			public string updatedurl_ar { get; set; }
			public string img_file { get; set; }
			public string banner_img { get; set; }
			public int item_order { get; set; }
			public bool is_featured { get; set; }
			public int itemviews { get; set; }
			public bool is_visible { get; set; }
			public string catalogue { get; set; }
			public string category { get; set; }
			public string categories_text { get; set; }
			public string categories_text_ar { get; set; }
			public string label { get; set; }
			public string editor { get; set; }
			public string field_name { get; set; }
			public int is_default { get; set; }
			public string url_en { get; set; }
			public string url_ar { get; set; }
			public string defaulturl_en { get; set; }
			public string defaulturl_ar { get; set; }
			public string catalogue_url_en { get; set; }
			public string catalogue_url_ar { get; set; }
			public string category_url_en { get; set; }
			public string category_url_ar { get; set; }
			public string catalogue_title_en { get; set; }
			public string catalogue_title_ar { get; set; }
			public string category_title_en { get; set; }
			public string category_title_ar { get; set; }
			public string logo_file_path { get; set; }
			public string category_style_en { get; set; }
			/// <summary>
			/// The default date is held as separate strings for the full text, day, month and year.
			/// Nothing here parses or combines them.
			/// </summary>
			public string defaultdatefullstring { get; set; }
			public string defaultdate { get; set; }
			public string defaultmonth { get; set; }
			public string defaultyear { get; set; }
			public List<Catalogue_FieldTemplateModel> FieldList { get; set; }
		}
		/// <summary>
		/// Catalogue header. The old_ titles sit beside the current ones as separate copies, and
		/// nothing in this type compares them.
		/// </summary>
		public class CataloguesViewModel
		{
			public List<CataloguesViewModel> list { get; set; }
			public List<Catalogue_CategoryModel> CategoryList { get; set; }
			public int id { get; set; }
			public string catalogue_title_en { set; get; }
			public string oldcatalogue_title_en { set; get; }
			public string catalogue_title_ar { set; get; }
			public string url_en { set; get; }
			public string url_ar { set; get; }
			public string oldcatalogue_title_ar { set; get; }
			public int image_count { set; get; }
			public int datasheet_count { set; get; }
			/// <summary>
			/// category_style as an int and category_style_en as a string are independent fields.
			/// </summary>
			public int category_style { set; get; }
			public string category_style_en { set; get; }
			public int levels { set; get; }
			public int is_visible { set; get; }
			public string banner_img { set; get; }
			public string up_banner_img { set; get; }
			public string errormsg { set; get; }
			/// <summary>
			/// disableddl is an int and enabled is a bool. They are not derived from each other.
			/// </summary>
			public int disableddl { set; get; }
			public bool enabled { set; get; }
			public int currentlevel { set; get; }
			public string theme_title { set; get; }
		}
		/// <summary>
		/// Catalogue category with both current values and old_ copies of most fields. It holds the
		/// category's items in ItemList and siblings or children in list.
		/// </summary>
		public class Catalogue_CategoryModel
		{
			public List<Catalogue_CategoryModel> list { get; set; }
			public List<Catalogue_ItemModel> ItemList { get; set; }
			public int id { get; set; }
			public int catalogue_id { get; set; }
			public int old_catalogue_id { get; set; }
			public string category_title_en { set; get; }
			public string old_category_title_en { set; get; }
			public string category_title_ar { set; get; }
			public string old_category_title_ar { set; get; }
			public string category_desc_en { set; get; }
			public string old_category_desc_en { set; get; }
			public string category_desc_ar { set; get; }
			public string old_category_desc_ar { set; get; }
			public string catupdateurl_en { set; get; }
			public string old_catupdateurl_en { set; get; }
			public string catupdateurl_ar { set; get; }
			public string old_catupdateurl_ar { set; get; }
			public int menu_type { set; get; }
			public string logo_file { set; get; }
			public string logo_file_path { set; get; }
			public string up_logo_file { set; get; }
			public string old_logo_file { set; get; }
			public string banner_img { set; get; }
			public string category_banner_img { set; get; }
			public string banner_img_path { set; get; }
			public string up_banner_img { set; get; }
			public string old_banner_img { set; get; }
			public string url_en { set; get; }
			public string url_ar { set; get; }
			/// <summary>
			/// The hierarchy is expressed by the int parent_id referring to another category's id,
			/// not by nested objects. old_parent_id is a separate stored copy.
			/// </summary>
			public int parent_id { set; get; }
			public int old_parent_id { set; get; }
			/// <summary>
			/// position is an int here but a string in Catalogue_ItemModel, so moving it between
			/// them needs conversion.
			/// </summary>
			public int position { set; get; }
			public bool is_featured { set; get; }
			public bool hyperlinkitems { set; get; }
			public string err_msg { set; get; }
			public string categoryurl_en { get; set; }
			public string categoryurl_ar { get; set; }
			public string theme_title { get; set; }
			public string catalogue_title_en { get; set; }
			public string catalogue_title_ar { get; set; }
			public string catalogueurl_en { get; set; }
			public string catalogueurl_ar { get; set; }
			public int count { set; get; }
		}
		/// <summary>
		/// Editable catalogue item. Several counts come in pairs, image_count with db_image_count
		/// and datasheet_count with db_datasheet_count. File names come in current, up_ and old_
		/// variants, all independent.
		/// </summary>
		public class Catalogue_ItemModel
		{
			public List<Catalogue_ItemModel> list { get; set; }
			public List<string> imagelist { set; get; }
			public List<Catalogue_FieldTemplateModel> FieldList { get; set; }
			public int id { get; set; }
			public int image_id { get; set; }
			public int catalogue_id { get; set; }
			public int category_id { get; set; }
			public int control_id { get; set; }
			public int is_required { get; set; }
			public int template_id { get; set; }
			public int image_count { get; set; }
			public int db_image_count { get; set; }
			public string field_title { set; get; }
			public string default_fulldatestring { get; set; }
			public string default_date { get; set; }
			public string default_year { get; set; }
			public string default_month { get; set; }
			public string item_en { get; set; }
			public string item_ar { get; set; }
			public string description_en { get; set; }
			public string description_ar { get; set; }
			public string updatedurl_en { get; set; }
			public string updatedurl_ar { get; set; }
			public string img_file { get; set; }
			public string up_img_file { get; set; }
			public string old_img_file { get; set; }
			public string banner_img { get; set; }
			public string up_banner_img { get; set; }
			public string old_banner_img { get; set; }
			public int item_order { get; set; }
			public bool is_featured { get; set; }
			public int itemviews { get; set; }
			public bool is_visible { get; set; }
			public string catalogue { get; set; }
			public string category { get; set; }
			public string categories_text { get; set; }
			public string categories_text_ar { get; set; }
			public string label { get; set; }
			public string editor { get; set; }
			public string field_name { get; set; }
			public int is_default { get; set; }
			public int db_datasheet_count { get; set; }
			public int datasheet_count { get; set; }
			/// <summary>
			/// Attached datasheet files for the item; the list is null until assigned.
			/// </summary>
			public List<Catalogue_ItemDataSheet> datasheet { get; set; }
			public string position { set; get; }
			public string button { set; get; }
			public string url_en { set; get; }
			public string url_ar { set; get; }
			public string defaulturl_en { set; get; }
			public string defaulturl_ar { set; get; }
			public string catalogue_url_en { set; get; }
			public string catalogue_url_ar { set; get; }
			public string category_url_en { set; get; }
			public string category_url_ar { set; get; }
			public string catalogue_title_en { set; get; }
			public string catalogue_title_ar { set; get; }
			public string category_title_en { set; get; }
			public string category_title_ar { set; get; }
			public string theme_title { set; get; }
		}
		/// <summary>
		/// One field definition in a catalogue template. is_required is a bool here but an int on
		/// the item models, so checks differ between them.
		/// </summary>
		public class Catalogue_FieldTemplateModel
		{
			public int id { get; set; }
			public int catalogue_id { get; set; }
			public int control_id { get; set; }
			public int language_id { get; set; }
			public string field_title { get; set; }
			public string language { get; set; }
			public string label { get; set; }
			public string calling_text { get; set; }
			public string type { get; set; }
			public string default_value { get; set; }
			public bool is_required { get; set; }
			public bool btnSave { get; set; }
			public string errormsg { get; set; }
		}
		/// <summary>
		/// Datasheet entry whose id and itemid are strings. Matching itemid against the int id of
		/// Catalogue_ItemModel needs parsing or formatting.
		/// </summary>
		public class Catalogue_ItemDataSheet
		{
			public string id { set; get; }
			public string itemid { set; get; }
			public string datasheet_file { set; get; }
			public string title_en { set; get; }
			public string title_ar { set; get; }
		}
		#endregion
		/// <summary>
		/// Content page record. It has section and section_id as two separate Guids,
		/// is_section_homepage as a string, and language as an int beside language_name text.
		/// </summary>
		public class Documents
		{
			public List<Documents> list { set; get; }
			public int id { set; get; }
			public string doc_text { set; get; }
			public string doc_title { set; get; }
			public string sub_title { set; get; }
			public string doc_date { set; get; }
			public Guid section { set; get; }
			public string section_name { set; get; }
			public string is_section_homepage { set; get; }
			public int album_id { set; get; }
			public string page_title { set; get; }
			public string page_desc { set; get; }
			public string page_keywords { set; get; }
			public string friendly_url { set; get; }
			public string physical_url { set; get; }
			public int typeof_url { set; get; }
			/// <summary>
			/// is_publish and visible are ints, not bools. Tests compare against numbers.
			/// </summary>
			public int is_publish { set; get; }
			public int language { set; get; }
			public string language_name { set; get; }
			public Guid section_id { set; get; }
			public int visible { set; get; }
			public string document_type { set; get; }
			public string auto_url { set; get; }
			public string url { set; get; }
		}
		/// <summary>
		/// Location and company contact record. zoom_level is an int, and the address and country
		/// text come in _en and _ar variants.
		/// </summary>
		public class Locations
		{
			public int id { get; set; }
			public string title_en { get; set; }
			public string title_ar { get; set; }
			public string description_en { get; set; }
			public string description_ar { get; set; }
			public string logo_file { get; set; }
			public int zoom_level { get; set; }
			public string CompanyPhoneNumber { get; set; }
			public string Companymail { get; set; }
			public string CompanyAddress_en { get; set; }
			public string CompanyAddress_ar { get; set; }
			public string Companycountry_en { get; set; }
			public string Companycountry_ar { get; set; }
		}
		/// <summary>
		/// Contact form payload in which every field, including lang, is a string. The type itself
		/// performs no checks.
		/// </summary>
		public class Contact
		{
			public string name { set; get; }
			public string phone { set; get; }
			public string email { set; get; }
			public string subject { set; get; }
			public string message { set; get; }
			public string applicationid { set; get; }
			public string lang { set; get; }
		}
		/// <summary>
		/// Holds one int document id per page kind and variant. Any id a caller does not set stays
		/// 0.
		/// </summary>
		public class settingsdocumentapimodel
		{
			public int aboutusid_en { set; get; }
			public int aboutusid_ar { set; get; }
			public int termsid_en { set; get; }
			public int termsid_ar { set; get; }
			public int privacyid_en { set; get; }
			public int privacyid_ar { set; get; }
			public int support_en { set; get; }
			public int support_ar { set; get; }
			public int help_en { set; get; }
			public int help_ar { set; get; }
		}
		/// <summary>
		/// Version information for the app. latestversion and ios_version are strings, so a plain
		/// ordinal comparison orders "1.10" before "1.9".
		/// </summary>
		public class ApplicationViewModel
		{
			/// <summary>
			/// is_manadtory is an int flag, not a bool, so callers compare it against numbers.
			/// </summary>
			public int is_manadtory { set; get; }
			public string latestversion { get; set; }
			public string playstore_link { get; set; }
			public string applestore_link { get; set; }
			public string ios_version { get; set; }
		}
	}
}
