/*
 * Json.NET model for a user profile; the attributed properties map snake_case JSON keys such as
 * verified_email and given_name onto PascalCase property names.
 */
using System;
using Newtonsoft.Json;

namespace DrasaVel.Models
{
    [JsonObject]
    public class user
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("verified_email")]
        public Boolean VerifiedEmail { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("given_name")]
        public string GivenName { get; set; }

        [JsonProperty("family_name")]
        public string FamilyName { get; set; }

        [JsonProperty("link")]
        public string Link { get; set; }

        [JsonProperty("picture")]
        public string Picture { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        /// <summary>
        /// These four have no JsonProperty attribute, so Json.NET matches them by property name,
        /// underscores included, as in access_token and is_data_completed.
        /// </summary>
        public string applicationid { get; set; }
        public string access_token { get; set; }
        public int is_data_completed { get; set; }
        public string userid { get; set; }
    }
}
