/*
 * Groups settlers into conversations anchored at configured waypoints. The constructor creates one
 * Conversation per waypoint, and the list never grows. AddSettlerToConversation puts a settler in
 * the first conversation that isn't full, and removal resets a conversation once it empties. Each
 * Conversation keeps its Interlocutor entries, a capacity of two, and a random offset from the
 * waypoint that GetPosition adds to the waypoint's cached world position.
 */
using System.Collections.Generic;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Settlement.Data;
using UnityEngine;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlementConversationAiController
    {
        private readonly ConversationWaypointData[] _waypoints;
        private readonly List<Conversation> _conversations;

        public SettlementConversationAiController(ConversationWaypointData[] p_waypoints)
        {
            _waypoints = p_waypoints;
            _conversations = new List<Conversation>();
            
            CreateConversations();
        }
        
        /// <summary>
        /// Returns false if the settler is already in a conversation or if every conversation is
        /// full. It also returns false when there are none because no waypoints were configured.
        /// </summary>
        public bool AddSettlerToConversation(IObjectContainer p_settlerContainer)
        {
            if (GetSettlerConversation(p_settlerContainer) != null)
            {
                return false;
            }

            Conversation conversation = GetConversationToJoin();

            if (conversation != null)
            {
                conversation.AddSettler(p_settlerContainer);
                return true;
            }
            
            return false;
        }
        
        public bool RemoveSettlerFromConversation(IObjectContainer p_settlerContainer)
        {
            return RemoveFromConversation(p_settlerContainer);
        }

        /// <summary>
        /// Linear search over all conversations, comparing settler containers by reference. Null
        /// means the settler is in none of them.
        /// </summary>
        internal Conversation GetSettlerConversation(IObjectContainer p_settlerContainer)
        {
            foreach (Conversation conversation in _conversations)
            {
                foreach (Interlocutor interlocutor in conversation.Interlocutors)
                {
                    if (interlocutor.Settler == p_settlerContainer)
                    {
                        return conversation;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first non-full conversation in waypoint order, so earlier waypoints fill
        /// before later ones.
        /// </summary>
        internal Conversation GetConversationToJoin()
        {
            if (_conversations.Count <= 0)
            {
                return null;
            }
            
            foreach (Conversation conversation in _conversations)
            {
                if (conversation.IsFull)
                {
                    continue;
                }

                return conversation;
            }

            return null;
        }
        
        private void CreateConversations()
        {
            for (int i = 0; i < _waypoints.Length; i++)
            {
                Conversation conversation = new()
                {
                    WaypointData = _waypoints[i]
                };
                
                _conversations.Add(conversation);
            }
        }
        
        /// <summary>
        /// When the last participant leaves, Reset restores the capacity of 2 and zeroes the
        /// offset. The next first joiner then stands on the waypoint itself.
        /// </summary>
        private bool RemoveFromConversation(IObjectContainer p_settlerContainer)
        {
            Conversation conversation = GetSettlerConversation(p_settlerContainer);
            
            if (conversation == null)
            {
                return false;
            }

            bool result = conversation.RemoveSettler(p_settlerContainer);

            if (result && conversation.Interlocutors.Count <= 0)
            {
                conversation.Reset();
            }
            
            return result;
        }

        /// <summary>
        /// Holds one conversation's participants, its capacity and its position offset around the
        /// waypoint.
        /// </summary>
        internal class Conversation
        {
            private Vector3 _cachePositionOffset;
            public ConversationWaypointData WaypointData;
            public int MaxInterlocutors { get; private set; }

            /// <summary>
            /// Counts participants whose IsMoving is false. New Interlocutors start as moving, so a
            /// participant counts as ready only after something clears that flag.
            /// </summary>
            public int ReadySettlersCount
            {
                get
                {
                    int count = 0;

                    foreach (Interlocutor interlocutor in Interlocutors)
                    {
                        if (!interlocutor.IsMoving)
                        {
                            count++;
                        }
                    }

                    return count;
                }
            }
            /// <summary>
            /// Compares for equality with the capacity of 2, so a conversation with two
            /// participants refuses further joins.
            /// </summary>
            public bool IsFull => Interlocutors.Count == MaxInterlocutors;
            
            public List<Interlocutor> Interlocutors = new();

            public Conversation()
            {
                Reset();
            }

            public void Reset()
            {
                MaxInterlocutors = 2;
                _cachePositionOffset = Vector3.zero;
            }

            public bool AddSettler(IObjectContainer p_settlerContainer)
            {
                if (IsFull)
                {
                    return false;
                }
                
                if (GetInterlocutor(p_settlerContainer) != null)
                {
                    return false;
                }

                // An offset is chosen only when someone is already present, that is, when the
                // second settler joins. A lone first settler keeps the current offset, which is
                // zero after Reset.
                if (Interlocutors.Count > 0)
                {
                    _cachePositionOffset = GetRandomOffset();
                }
                
                Interlocutors.Add(new Interlocutor
                {
                    Settler = p_settlerContainer
                });
                
                return true;
            }

            /// <summary>
            /// GetInterlocutor returns null for an unknown settler, and the list holds no null
            /// entries, so Remove then reports false.
            /// </summary>
            public bool RemoveSettler(IObjectContainer p_settlerContainer)
            {
                Interlocutor currentInterlocutor = GetInterlocutor(p_settlerContainer);
                return Interlocutors.Remove(currentInterlocutor);
            }
            
            public Interlocutor GetInterlocutor(IObjectContainer p_settlerContainer)
            {
                foreach (Interlocutor interlocutor in Interlocutors)
                {
                    if (interlocutor.Settler == p_settlerContainer)
                    {
                        return interlocutor;
                    }
                }

                return null;
            }

            /// <summary>
            /// Mean of the participants' current transform positions. For example, settlers at
            /// (0,0,0) and (4,0,2) average to (2,0,1).
            /// </summary>
            public Vector3 GetAveragePosition()
            {
                Vector3 positionSum = Vector3.zero;

                foreach (Interlocutor interlocutor in Interlocutors)
                {
                    positionSum += interlocutor.Settler.GameObject.transform.position;
                }

                positionSum /= Interlocutors.Count;

                return positionSum;
            }

            public Vector3 GetPosition()
            {
                return WaypointData.Waypoint.CacheWorldPosition + _cachePositionOffset;
            }

            /// <summary>
            /// Picks a point on a circle of radius AreaDistance in the XZ plane. The integer
            /// Random.Range gives whole degrees from 0 to 359. Example: AreaDistance 3 at 0 degrees
            /// gives (3,0,0).
            /// </summary>
            private Vector3 GetRandomOffset()
            {
                float angle = Random.Range(0, 360) * Mathf.Deg2Rad;

                return new Vector3(
                    WaypointData.AreaDistance * Mathf.Cos(angle),
                    0,
                    WaypointData.AreaDistance * Mathf.Sin(angle)
                );
            }
        }
        
        /// <summary>
        /// IsMoving starts true, so a new participant is treated as still walking to the
        /// conversation spot.
        /// </summary>
        internal class Interlocutor
        {
            public IObjectContainer Settler;
            public bool IsMoving;

            public Interlocutor()
            {
                IsMoving = true;
            }
        }
    }
}
