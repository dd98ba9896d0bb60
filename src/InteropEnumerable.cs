/*
 * Holds items in a list that COM callers walk with Next, MoveNext and GetCurrent, and .NET callers
 * walk with foreach. GetEnumerator returns a new instance that shares the same list but has its
 * own position, so a foreach loop does not move this object's cursor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DORVODOR.CoreLib
{
    /// <summary>
    /// This implementation of IInteropEnumerable is based on the Iterator Pattern.
    /// </summary>
    [ComVisible(true)]
    [Guid("270E7037-11F6-426b-BEE8-E1427BEA2EDA")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class InteropEnumerable : IInteropEnumerable, IEnumerable, IEnumerator, IInteropEnumAdd
    {
        // Member variables; an integer to keep track of the current position
        // and a list to hold the items
        private int position = -1;
        protected List<Object> list;

        public InteropEnumerable()
        {
            list = new List<Object>();
        }
        public InteropEnumerable(IEnumerable obj)
        {
            list = new List<Object>();
            if (obj != null)
            {
                foreach (var x in obj)
                {
                    list.Add(x);
                }
            }
        }

        // Create a C#-IEnumerable compatible enumerator
        [DispId(-4)]
        public IEnumerator GetEnumerator()
        {
            // The list reference is shared, not copied, so items added later through Add are
            // visible to existing enumerators.
            return new InteropEnumerable { list = list };
        }
        public object Current { get { return GetCurrent(); } }

        // IInteropEnumerable interface implementation
        public bool MoveNext()
        {
            // Position starts at -1. With 3 items, MoveNext succeeds for positions 0, 1 and 2,
            // then returns false and leaves the position at 2.
            if (position < list.Count - 1)
            {
                position = position + 1;
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Reset()
        {
            position = -1;
        }

        public Object Next()
        {
            if (MoveNext())
            {
                return GetCurrent();
            }
            else
            {
                // At the end, null comes back, which looks the same as a stored null item.
                return null;
            }
        }

        public Object GetCurrent()
        {
            // Called before the first MoveNext, the index is -1 and List throws
            // ArgumentOutOfRangeException.
            return list[position];
        }

        public int Count()
        {
            return list.Count;
        }

        /// <summary>
        /// Uses ordinal, case-sensitive string equality on each item's ToString, and skips null
        /// items.
        /// </summary>
        public bool ContainsString(string value)
        {
            foreach (var x in list)
            {
                if (x != null && x.ToString() == value)
                    return true;
            }
            return false;
        }

        #region IInteropEnumAdd Members

        public void Add(Object obj)
        {
            if (list == null)
                list = new List<object>();
            list.Add(obj);
        }

        #endregion
    }

}
