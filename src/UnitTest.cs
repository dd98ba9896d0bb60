#region

using System.Collections.Generic;
using System.Runtime.InteropServices;

#endregion

namespace DORVODOR.CoreLib
{
    /// <summary>
    ///     Unit Test
    /// </summary>
    [ComVisible(true)]
    [ProgId("cs.unit.test")]
    [Guid("7B3D02D8-65EA-4a6d-856A-4D717030BF15")]
    public class UnitTest : Service, IService, IUnitTest
    {
        /// <summary>
        ///     Tests how to return a list to Ruby;
        ///     could be utilized the same way to expose it to ASP and/or COM hosts.
        /// </summary>
        /// <returns></returns>
        public IInteropEnumerable ReturnList()
        {
            // Builds a list of lists so that hosts can check iterating nested InteropEnumerables.
            var lsts = new List<IInteropEnumerable>();

            // Ten passes, and MakeList returns a fresh list each time, so no two inner enumerables
            // share storage.
            for (int i = 0; i < 10; i++)
            {
                var inner = new InteropEnumerable(MakeList());
                lsts.Add(inner);
            }

            var outer = new InteropEnumerable(lsts);

            return outer;
        }

        /// <summary>
        ///     Test stub; does nothing.
        /// </summary>
        /// <param name="ok">The ok.</param>
        /// <param name="ok2">The ok2.</param>
        public void throwEx(string ok, string ok2)
        {
        }

        /// <summary>
        ///     Test stub; does nothing.
        /// </summary>
        /// <param name="ok">The ok.</param>
        public void grabService(string ok)
        {
        }

        /// <summary>
        ///     Test stub; does nothing.
        /// </summary>
        /// <param name="ok">The ok.</param>
        public void connectDB(string ok)
        {
        }

        /// <summary>
        ///     Not needed for service, but just to be certain this compiles
        ///     against IService, too
        /// </summary>
        /// <param name="cfgstr"></param>
        public override void Configure(string cfgstr)
        {
        }

        /// <summary>
        ///     Some test data
        /// </summary>
        /// <returns></returns>
        private List<string> MakeList()
        {
            // Eight items, one of them null, to show how a missing element crosses the interop
            // boundary.
            return new List<string>
                   {
                       "bowel"
                       , "shaking"
                       , "earthquakes"
                       , "of"
                       , null
                       , "doubt"
                       , "and"
                       , "remorse"
                   };
        }
    }
}
