/*
 * Holds one image string for a carousel entry. The constructor stores its argument through the
 * Image property, which reads and writes a backing field unchanged.
 */
namespace DrasaVel.Models
{
    public class CarouselModel
    {
        #region Image

        string _image;
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }

        #endregion
        
        #region Constructor

        public CarouselModel(string image)
        {
            Image = image;
        }

        #endregion
    }
}
