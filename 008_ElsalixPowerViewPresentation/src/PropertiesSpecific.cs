/*
 * Wraps single data objects (a site, a sub-site or a view snapshot) in GlobalizedProperties
 * subclasses that expose their fields as string properties, each tagged with a category key
 * through GlobalizedCategoryAttribute. Getters and setters pass straight through to the wrapped
 * object, so an edit changes that object directly. Each class overrides IsValidData to report
 * whether its wrapped object is present. No accessor checks for null, so callers should test
 * IsValidData before reading or writing any property.
 */
using System.Collections.Generic;
using Elsalix.PowerView.PQ;

namespace Elsalix.PowerView.Presentation
{
    /// <summary>
    /// Exposes a PQSite's identity, customer and description fields; ID is read-only and the other
    /// properties write back to the site.
    /// </summary>
    public class SiteProperties : GlobalizedProperties
    {
        Elsalix.PowerView.PQ.PQSite pqSite;

        /// <summary>
        /// Accepts any object but keeps it only if it is a PQSite; a null or differently typed
        /// argument leaves the field null, and IsValidData then returns false.
        /// </summary>
        public SiteProperties(object pqDataSingleSite)
        {
            if (pqDataSingleSite != null)
            {
                if (pqDataSingleSite is Elsalix.PowerView.PQ.PQSite)
                {
                    pqSite = (Elsalix.PowerView.PQ.PQSite)pqDataSingleSite;
                }
            }
        }

        /// <summary>
        /// With no setter, the site's ID cannot be changed through this wrapper.
        /// </summary>
        [GlobalizedCategoryAttribute("BasicInfo")]
        public string ID
        {
            get
            {
                return pqSite.ID;
            }
        }

        [GlobalizedCategoryAttribute("BasicInfo")]
        public string Name
        {
            get
            {
                return pqSite.Name;
            }
            set
            {
                pqSite.Name = value;
            }
        }



        [GlobalizedCategoryAttribute("Customer")]
        public string Customer
        {
            get
            {
                return pqSite.Customer;
            }
            set
            {
                pqSite.Customer = value;
            }
        }

        [GlobalizedCategoryAttribute("Customer")]
        public string CompanyName
        {
            get
            {
                return pqSite.CompanyName;
            }
            set
            {
                pqSite.CompanyName = value;
            }
        }


        [GlobalizedCategoryAttribute("Customer")]
        public string Address
        {
            get
            {
                return pqSite.Address;
            }
            set
            {
                pqSite.Address = value;
            }
        }

        [GlobalizedCategoryAttribute("Customer")]
        public string City
        {
            get
            {
                return pqSite.City;
            }
            set
            {
                pqSite.City = value;
            }
        }

        [GlobalizedCategoryAttribute("Customer")]
        public string Country
        {
            get
            {
                return pqSite.Country;
            }
            set
            {
                pqSite.Country = value;
            }
        }




        [GlobalizedCategoryAttribute("DetailedInfo")]
        public string Description
        {
            get
            {
                return pqSite.Description;
            }
            set
            {
                pqSite.Description = value;
            }
        }

        public override bool IsValidData()
        {
            return (pqSite != null);
        }
    }

    /// <summary>
    /// Follows the same pattern as SiteProperties for a PQSubSite, with a read-only ID and with
    /// Address, Location and Description grouped under DetailedInfo.
    /// </summary>
    public class SubSiteProperties : GlobalizedProperties
    {
        Elsalix.PowerView.PQ.PQSubSite pqSubSite;

        /// <summary>
        /// The parameter shadows the field, so the assignment needs this.; a null or non-PQSubSite
        /// argument leaves the field null.
        /// </summary>
        public SubSiteProperties(object pqSubSite)
        {
            if (pqSubSite != null)
            {
                if (pqSubSite is Elsalix.PowerView.PQ.PQSubSite)
                {
                    this.pqSubSite = (Elsalix.PowerView.PQ.PQSubSite)pqSubSite;
                }
            }
        }

        [GlobalizedCategoryAttribute("BasicInfo")]
        public string ID
        {
            get
            {
                return pqSubSite.ID;
            }
        }

        [GlobalizedCategoryAttribute("BasicInfo")]
        public string Name
        {
            get
            {
                return pqSubSite.Name;
            }
            set
            {
                pqSubSite.Name = value;
            }
        }

        [GlobalizedCategoryAttribute("DetailedInfo")]
        public string Address
        {
            get
            {
                return pqSubSite.Address;
            }
            set
            {
                pqSubSite.Address = value;
            }
        }

        [GlobalizedCategoryAttribute("DetailedInfo")]
        public string Location
        {
            get
            {
                return pqSubSite.Location;
            }
            set
            {
                pqSubSite.Location = value;
            }
        }

        [GlobalizedCategoryAttribute("DetailedInfo")]
        public string Description
        {
            get
            {
                return pqSubSite.Description;
            }
            set
            {
                pqSubSite.Description = value;
            }
        }

        public override bool IsValidData()
        {
            return (pqSubSite != null);
        }
    }



    /// <summary>
    /// Unlike the other two, takes a typed ViewSnapshot and stores it as given, including null;
    /// both of its properties are read-only and carry no category attribute.
    /// </summary>
    public class ViewSnapshotProperties : GlobalizedProperties
    {
        private readonly ViewSnapshot _snap;

        public ViewSnapshotProperties(ViewSnapshot snap)
        {
            _snap = snap;
        }

        public string Name
        {
            get
            {
                return _snap.Name;
            }
        }

        public List<ViewInfo> Properties
        {
            get
            {
                return _snap.Views;
            }
        }

        /// <summary>
        /// Only the snapshot reference is checked, so a snapshot whose Views is null still counts
        /// as valid.
        /// </summary>
        public override bool IsValidData()
        {
            return (_snap != null);
        }
    }
}
