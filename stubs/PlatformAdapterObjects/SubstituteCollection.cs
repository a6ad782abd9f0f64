// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformAdapterObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;

namespace torneTec.PlatformAdapterObjects
{
    /// <summary>
    /// The members of an extension, in the order they were added.
    /// </summary>
    public class SubstituteCollection : IEnumerable<IPlatformObject>
    {
        private readonly List<IPlatformObject> members = new List<IPlatformObject>();

        public int Count
        {
            get { return members.Count; }
        }

        /// <summary>
        /// The member at a numeric index, or the member of that name; null when there is none.
        /// </summary>
        public object Item(object index)
        {
            string name = index as string;
            if (name != null)
            {
                return members.FirstOrDefault(m => m is PlatformBaseSubstitute && ((PlatformBaseSubstitute)m).Name == name);
            }
            int position = Convert.ToInt32(index);
            return position >= 0 && position < members.Count ? members[position] : null;
        }

        public IEnumerable<IPlatformObject> FindAll(Predicate<IPlatformObject> match)
        {
            return members.FindAll(match);
        }

        internal void Add(IPlatformObject member)
        {
            members.Add(member);
        }

        internal void Remove(IPlatformObject member)
        {
            members.Remove(member);
        }

        public IEnumerator<IPlatformObject> GetEnumerator()
        {
            return members.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Automation view of the members of an extension.
    /// </summary>
    public class SubstituteCollectionAutomationFacade : IPmPlatforms
    {
        private readonly SubstituteCollection collection;

        public SubstituteCollectionAutomationFacade(SubstituteCollection collection)
        {
            this.collection = collection;
        }

        public int Count
        {
            get { return collection.Count; }
        }
    }

    /// <summary>
    /// Base of the automation facade of a member; the member is handed in as AutomatedObject.
    /// </summary>
    public class SubstituteAutomationFacade
    {
        public IPmSubstitutePlatform AutomatedObject { get; set; }
    }
}
