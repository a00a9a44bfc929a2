/*
 * Holds one mission container's definition in read-only properties, built from SDK container
 * records in the same way Mission is built. The constructor copies the prerequisite and unlock id
 * lists into new lists, turns each SDK reward into a ContainerRewards with the same id, type and
 * amount, and keeps the properties dictionary as the object passed in. Getters return the stored
 * collections, so changes made through them change this container.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ObviVo.Unity.Base.SDK;

namespace ObviVo.Unity.Helpers.Mission
{
    public class MissionContainer
    {
        private string containerId;
        private List<string> containerPrerequisites;
        private List<string> containerUnlocks;
        private List<ContainerRewards> rewards;
        private Dictionary<string, object> properties;

        public string ContainerId
        {
            get
            {
                return containerId;
            }
        }

        public List<string> ContainerPrerequisites
        {
            get
            {
                return containerPrerequisites;
            }
        }

        public List<string> ContainerUnlocks
        {
            get
            {
                return containerUnlocks;
            }
        }

        public List<ContainerRewards> Rewards
        {
            get
            {
                return rewards;
            }
        }

        public Dictionary<string, object> Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// Each list argument must be non-null, as foreach over null throws NullReferenceException;
        /// empty lists give empty collections and input order is kept.
        /// </summary>
        public MissionContainer(string containerId, List<string> containerPrerequisites, List<string> containerUnlocks, List<EvvanorMissionContainerRewards> rewards, Dictionary<string, object> properties)
        {
            this.containerId = containerId;
            // A new list, so the caller's list and ContainerPrerequisites can change independently
            // afterwards.
            this.containerPrerequisites = new List<string>();
            foreach (var cp in containerPrerequisites)
            {
                this.containerPrerequisites.Add(cp);
            }
            this.containerUnlocks = new List<string>();
            foreach (var cu in containerUnlocks)
            {
                this.containerUnlocks.Add(cu);
            }
            this.rewards = new List<ContainerRewards>();
            foreach (var r in rewards)
            {
                // Amounts and types are copied unchecked, so whatever the SDK record holds,
                // including zero or negative amounts, ends up here.
                this.rewards.Add(new ContainerRewards(r.id, r.type, r.amount));
            }
            // Stored by reference, so the caller's dictionary and Properties are the same object;
            // null stays null.
            this.properties = properties;
        }

        /// <summary>
        /// One container reward entry whose id, type and amount are set once in the constructor.
        /// </summary>
        public class ContainerRewards
        {
            private int id;
            private string type;
            private int amount;

            public int Id
            {
                get
                {
                    return id;
                }
            }

            public string Type
            {
                get
                {
                    return type;
                }
            }

            public int Amount
            {
                get
                {
                    return amount;
                }
            }

            public ContainerRewards(int id, string type, int amount)
            {
                this.id = id;
                this.type = type;
                this.amount = amount;
            }
        }
    }
}
