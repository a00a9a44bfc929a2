/*
 * Keeps a list of Package objects built from PackageData records. The records come either from the
 * list given to the constructor or from JSON fetched by RefreshData, and packages can be looked up
 * by package id string or by numeric id.
 */
using System.Collections.Generic;
using System.Linq;
using ObviVo.Unity.Base.SDK;
using ObviVo.Unity.Json;
using UnityEngine;

namespace ObviVo.Unity.Helpers.IAPPackages
{
    public class PackagesHelper
    {
        /// <summary>
        /// Public, and RefreshData refills this same list in place, so anyone holding it sees the
        /// refreshed contents.
        /// </summary>
        public List<Package> Packages;

        public PackagesHelper(List<PackageData> packages)
        {
            Packages = new List<Package>();
            if (packages != null)
            {
                foreach(PackageData pkg in packages)
                {
                    Packages.Add(new Package(pkg.id, pkg.packageId, pkg.discountLabel, pkg.imageUrl, pkg.displayName, pkg.displayDescription, pkg.items, pkg.properties));
                }
            }
        }

        /// <summary>
        /// Returns the first package whose PackageId equals the argument, or default if none does.
        /// GetPackageById works the same way on Id.
        /// </summary>
        public Package GetPackageByPackageId(string packageId)
        {
            return Packages.FirstOrDefault(a => a.PackageId.Equals(packageId));
        }

        public Package GetPackageById(int id)
        {
            return Packages.FirstOrDefault(a => a.Id == id);
        }

        public void RefreshData()
        {
            var packagesStr = Evvanor.Instance.GetAllPackages();
            if(packagesStr == null)
            {
                return;
            }

            List<PackageData> packages = JsonHelper.getObjectFromJson<List<PackageData>>(packagesStr);
            // The old packages are kept when the fetch gives null or the parsed result is null.
            // Only a parsed list, even an empty one, clears and rebuilds them.
            if (packages != null)
            {
                Packages.Clear();
                foreach (PackageData pkg in packages)
                {
                    Packages.Add(new Package(pkg.id, pkg.packageId, pkg.discountLabel, pkg.imageUrl, pkg.displayName, pkg.displayDescription, pkg.items, pkg.properties));
                }
            }
        }
    }
}
