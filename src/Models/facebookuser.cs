namespace DrasaVel.Models.facebookuser
{
    /// <summary>
    /// Profile fields of the Facebook Graph "me" call (id, name, first_name, last_name, email, picture).
    /// </summary>
    public class FacebookEmail
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string First_Name { get; set; }
        public string Last_Name { get; set; }
        public string Email { get; set; }
        public Picture Picture { get; set; }
    }

    public class Picture
    {
        public PictureData Data { get; set; }
    }

    public class PictureData
    {
        public string Url { get; set; }
    }
}
