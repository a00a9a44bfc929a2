/*
 * Holds one package entry's id, type and value strings, which the constructor sets once and which
 * are read-only after that.
 */
using System;
using UnityEngine;

namespace ObviVo.Unity.Helpers.IAPPackages
{
    public class PackageItem
    {
        private string id;
        private string type;
        private string value;

        public string Id => id;

        public string Type => type;

        public string Value => value;

        public PackageItem(string id, string type, string value)
        {
            this.id = id;
            this.type = type;
            this.value = value;
        }
    }
}
