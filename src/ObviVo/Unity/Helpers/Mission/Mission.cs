/*
 * Holds one mission's definition in read-only properties, built from the SDK's mission records.
 * Only the constructor sets state. It copies the prerequisite and unlock id lists into new lists,
 * converts each SDK activation cost, objective and reward into the nested types below, and keeps
 * the four dictionaries as the very objects passed in. Every getter returns the stored list or
 * dictionary rather than a copy, so changes made through a returned collection change this
 * mission.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using ObviVo.Unity.Base.SDK;

namespace ObviVo.Unity.Helpers.Mission
{
    public class Mission
    {
        private string missionId;
        private string containerId;
        private List<string> missionPrerequisites;
        private List<string> missionUnlocks;
        /// <summary>
        /// The dictionary fields are shared with the caller, because the constructor stores the
        /// passed object itself; edits made by either side are seen by both, and a null argument
        /// stays null.
        /// </summary>
        private Dictionary<string, object> gamePrerequisites;
        private Dictionary<string, object> gameUnlocks;
        private List<MissionActivationCost> activationCost;
        private List<Objective> objectives;
        private List<MissionRewards> rewards;
        private Dictionary<string, object> properties;

        public string MissionId
        {
            get
            {
                return missionId;
            }
        }

        public string ContainerId
        {
            get
            {
                return containerId;
            }
        }

        /// <summary>
        /// Returns the list built in the constructor, so adding or removing ids here changes this
        /// mission's prerequisites.
        /// </summary>
        public List<string> MissionPrerequisites
        {
            get
            {
                return missionPrerequisites;
            }
        }

        public List<string> MissionUnlocks
        {
            get
            {
                return missionUnlocks;
            }
        }

        public Dictionary<string, object> GamePrerequisites
        {
            get
            {
                return gamePrerequisites;
            }
        }

        public Dictionary<string, object> GameUnlocks
        {
            get
            {
                return gameUnlocks;
            }
        }

        public List<MissionActivationCost> ActivationCost
        {
            get
            {
                return activationCost;
            }
        }

        public List<Objective> Objectives
        {
            get
            {
                return objectives;
            }
        }

        public List<MissionRewards> Rewards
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
        /// Every list argument must be non-null, since foreach over a null list throws
        /// NullReferenceException before construction finishes; an empty list simply yields an
        /// empty list. Output order follows input order, e.g. rewards [A, B] become Rewards [A',
        /// B'] with the same id, type and amount.
        /// </summary>
        public Mission(string missionId, string containerId, List<string> missionPrerequisites, List<string> missionUnlocks, Dictionary<string, object> gamePrerequisites, Dictionary<string, object> gameUnlocks, List<EvvanorMissionActivationCost> activationCost, List<EvvanorObjective> objectives, List<EvvanorMissionRewards> rewards, Dictionary<string, object> properties)
        {
            this.missionId = missionId;
            this.containerId = containerId;
            // A fresh list, so later changes to the caller's prerequisite list do not reach this
            // mission, and changes here do not reach the caller.
            this.missionPrerequisites = new List<string>();
            foreach (var mp in missionPrerequisites)
            {
                this.missionPrerequisites.Add(mp);
            }
            this.missionUnlocks = new List<string>();
            foreach (var mu in missionUnlocks)
            {
                this.missionUnlocks.Add(mu);
            }
            // Assigned by reference, unlike the string lists above, so no copy of the game
            // prerequisites or unlocks is taken.
            this.gamePrerequisites = gamePrerequisites;
            this.gameUnlocks = gameUnlocks;
            this.activationCost = new List<MissionActivationCost>();
            foreach (var ac in activationCost)
            {
                // Copies id, type and amount as they are, with no check, so a zero or negative
                // amount passes straight through.
                this.activationCost.Add(new MissionActivationCost(ac.id, ac.type, ac.amount));
            }
            this.objectives = new List<Objective>();
            foreach (var o in objectives)
            {
                // The objective's data dictionary is passed on by reference, so the new Objective
                // and the SDK record share one dictionary.
                this.objectives.Add(new Objective(o.type, o.data));
            }
            this.rewards = new List<MissionRewards>();
            foreach (var r in rewards)
            {
                this.rewards.Add(new MissionRewards(r.id, r.type, r.amount));
            }
            this.properties = properties;
        }

        /// <summary>
        /// One activation cost entry whose id, type and amount are fixed at construction and
        /// exposed only through getters.
        /// </summary>
        public class MissionActivationCost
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

            public MissionActivationCost(int id, string type, int amount)
            {
                this.id = id;
                this.type = type;
                this.amount = amount;
            }
        }

        /// <summary>
        /// An objective is a type string plus a free-form data dictionary; no keys are required or
        /// checked here.
        /// </summary>
        public class Objective
        {
            private string type;
            private Dictionary<string, object> data;

            public string Type
            {
                get
                {
                    return type;
                }
            }

            public Dictionary<string, object> Data
            {
                get
                {
                    return data;
                }
            }

            public Objective(string type, Dictionary<string, object> data)
            {
                this.type = type;
                this.data = data;
            }
        }

        /// <summary>
        /// One mission reward entry with the same id, type and amount shape as an activation cost,
        /// also fixed at construction.
        /// </summary>
        public class MissionRewards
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

            public MissionRewards(int id, string type, int amount)
            {
                this.id = id;
                this.type = type;
                this.amount = amount;
            }
        }
    }
}
