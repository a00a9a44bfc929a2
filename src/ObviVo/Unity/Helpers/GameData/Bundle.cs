/*
 * Holds one bundle that does not change after construction: an id, name, display text, a free-form
 * property map, and price and item lists that the constructor builds from Evvanor data records.
 * The image URL is the only public field. HasImage tests it, and GetImagePath looks up a cached
 * path through Evvanor.Instance and asks for the image when no path is known yet.
 */
using System.Collections.Generic;
using ObviVo.Unity.Base.Implementations;
using ObviVo.Unity.Base.SDK;
using ObviVo;

namespace ObviVo.Unity.Helpers.GameData
{
    public class Bundle 
    {
        private int _Id;
        private string _Name;
        public string imageURL;
        private string _displayName;
        private string _displayDescription;
        /// <summary>
        /// Both lists start empty and only the constructor fills them. The getters return these
        /// same lists, so a caller's edits change the bundle.
        /// </summary>
        private List<BundlePrice> _Prices = new List<BundlePrice>();
        private List<BundleItem> _Items= new List<BundleItem>();
        private Dictionary<string, object> properties;

        public int Id
        {
            get
            {
                return _Id;
            }
        }
        public string Name
        {
            get
            {
                return _Name;
            }
        }

        public List<BundlePrice> Prices
        {
            get
            {
                return _Prices;
            }
        }

        public List<BundleItem> Items
        {
            get
            {
                return _Items;
            }
        }

        /// <summary>
        /// Returns the cached path if Evvanor.Instance has one. Otherwise it calls RequestImage
        /// with this bundle's id and the "bundle" tag and returns null, so callers must treat null
        /// as not yet available.
        /// </summary>
        public string GetImagePath()
        {
            string cachedImagePath = Evvanor.Instance.GetImagePath(imageURL);
            if (cachedImagePath != null)
            {
                return cachedImagePath;
            } else
            {
                // request the cached image file from evvanor
                Evvanor.Instance.RequestImage(imageURL, _Id, "bundle");
                return null;
            }
        }

        /// <summary>
        /// True only when imageURL is neither null nor empty.
        /// </summary>
        public bool HasImage()
        {
            return imageURL != null && !imageURL.Equals("");
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
        }

        public string DisplayDescription
        {
            get
            {
                return _displayDescription;
            }
        }

        public Dictionary<string, object> Properties
        {
            get
            {
                return properties;
            }
        }

        public Bundle(int id, string name, List<EvvanorBundlePriceData> prices, List<EvvanorBundleItemData> items, string imageURL, string displayName, string displayDescription, Dictionary<string, object> properties)
        {
            _Id = id;
            _Name = name;
            this.imageURL = imageURL;
            this._displayName = displayName;
            this._displayDescription = displayDescription;
            // A null prices or items list leaves the matching list empty rather than null. Each
            // record becomes one BundlePrice or BundleItem, in the same order.
            if (prices != null)
            {
                foreach(EvvanorBundlePriceData price in prices)
                {
                    _Prices.Add(new BundlePrice(price.currencyId, price.value));
                }
            }
            if (items != null)
            {
                foreach (EvvanorBundleItemData item in items)
                {
                    _Items.Add(new BundleItem(item.id, item.type, item.amount));
                }
            }
            // The map is kept as passed, not copied, and may be null.
            this.properties = properties;
        }
    }
}
