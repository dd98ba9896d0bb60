/*
 * Compares string collections. One method tests whether a sequence appears inside another in
 * order, gaps allowed. The other reports, key by key, which list values were added or removed
 * between two dictionaries of lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DORVODOR.CoreLib.HelperFunctions
{
    public static class ListHelpers
    {
        public static bool IsListInListRetainingOrder(IEnumerable<string> subList, IEnumerable<string> mainList)
        {
            int subListInListCount = subList.Count();
            int mainListCount = mainList.Count();
            // A longer sub-list can never fit, so this exits before any scan; an empty sub-list
            // passes straight through and returns true.
            if (subListInListCount > mainListCount)
            {
                return false;
            }
            int subListInListPos = 0;
            // Attempt to find subList in mainList
            for (int i = 0; i < mainListCount && subListInListPos < subListInListCount; i++)
            {
                if (mainList.ElementAt(i) == subList.ElementAt(subListInListPos))
                {
                    subListInListPos++;
                }
            }
            // If we found it all by the time we ended then we are good
            return (subListInListPos == subListInListCount);
        }

        public static void DiffDictionariesOfLists(Dictionary<string, IEnumerable<string>> first, Dictionary<string, IEnumerable<string>> second, out Dictionary<string, IEnumerable<string>> newItems, out Dictionary<string, IEnumerable<string>> removedItems, StringComparer keyComparer, StringComparer listValueComparer)
        {
            newItems = new Dictionary<string, IEnumerable<string>>();
            removedItems = new Dictionary<string, IEnumerable<string>>();
            // Key sets are compared with keyComparer, so keys differing only in a way that
            // comparer ignores count as the same key.
            var onlyInSecond = second.Keys.Distinct(keyComparer).Except(first.Keys, keyComparer);
            var onlyInFirst = first.Keys.Distinct(keyComparer).Except(second.Keys, keyComparer);
            var inBoth = first.Keys.Intersect(second.Keys, keyComparer);

            foreach (string key in onlyInSecond)
            {
                // Whole lists for keys on one side only are copied into new List instances, so the
                // outputs do not share those lists with the inputs.
                newItems[key] = new List<string>(second[key]);
            }
            foreach (string key in onlyInFirst)
            {
                removedItems[key] = new List<string>(first[key]);
            }
            foreach (string key in inBoth)
            {
                // Intersect yields the key as spelled in first, so the matching key in second is
                // found by scanning with keyComparer rather than by direct lookup.
                IEnumerable<string> secondList = second[second.Keys.First(secondKey => keyComparer.Equals(secondKey, key))];
                // Values are compared with listValueComparer. For first {x,y} and second {y,z}
                // this adds {z} to newItems and {x} to removedItems; a key whose values did not
                // change gets no entry in either output.
                foreach (string newItem in secondList.Distinct(listValueComparer).Except(first[key], listValueComparer))
                {
                    if (newItems.ContainsKey(key))
                    {
                        ((List<string>)newItems[key]).Add(newItem);
                    }
                    else
                    {
                        newItems[key] = new List<string> { newItem };
                    }
                }
                foreach (string removedItem in first[key].Distinct(listValueComparer).Except(secondList, listValueComparer))
                {
                    if (removedItems.ContainsKey(key))
                    {
                        ((List<string>)removedItems[key]).Add(removedItem);
                    }
                    else
                    {
                        removedItems[key] =  new List<string> { removedItem };
                    }
                }
            }
        }
    }
}
