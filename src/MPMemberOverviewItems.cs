/*
 * Builds read-only overview rows for a property grid from a collection of member substitutes.
 * MPMemberOverview wraps each MPMemberSubstitute in an MPMemberOverviewItem and picks the list's
 * item interface from the first member's assignment mode. The grid then reads the rows through
 * Count and Item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torneTec.Common.BasicVarDesc;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.Visualization.PropertyGrid;
using torneTec.PlatformObjects.RDV.Resources;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Automation;

namespace torneTec.MPExperimentAdapter
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MPMemberOverviewItem : IMemberOverviewEqual, IMemberOverviewIdentical
    {
        /// <summary>
        /// Text fields fall back to the default resource value, and the platform name falls back to
        /// unassigned. Only one of PortAddress and SerialNumber is set, depending on the assignment
        /// mode; the other stays null.
        /// </summary>
        public MPMemberOverviewItem(MPMemberSubstitute member)
        {
            TraceFile = RDVResources.IDS_DEFAULT_VALUE;
            ExperimentName = member.PoExperimentName;
            ProcessorName = member.ProcessorName;
            if ( string.IsNullOrEmpty ( ProcessorName ) )
            {
                ProcessorName = RDVResources.IDS_DEFAULT_VALUE;
            }
            if ( member.VariableDescription != null )
            {
                // When a variable description is present, the trace file becomes its information
                // name instead of the default.
                TraceFile = ((IVDVariableDescription)member.VariableDescription).Information.Name;
            }

            if ( ((IPlatformAssignment2)member).AssignedPlatform != null )
            {
                PlatformName = ((IPlatformAssignment2)member).AssignedPlatform.PoName;
            }
            else
            {
                PlatformName = "unassigned";
            }

            if ( member.AssignmentFacade.Mode == AssignmentMode.PortAddress )
            {
                PortAddress = member.AssignmentFacade.PortAddressInternal;
            }
            else
            {
                SerialNumber = member.AssignmentFacade.SerialNumberInternal;
            }
        }

        public string PortAddress { get; set; }
        public string ExperimentName { get; set; }
        public string ProcessorName { get; set; }
        public string PlatformName { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// Each row is labelled by its experiment name.
        /// </summary>
        public override string ToString()
        {
            return ExperimentName;
        }

        public string TraceFile { get; set; }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [LocalizableDisplayName("IDS_DISPLAY_NAME_NAME", "torneTec.PlatformObjects.RDV.Resources.RDVResources", "torneTec.PlatformBase")]
    public class MPMemberOverview : IPropertyGridBaseList
    {
        private List<MPMemberOverviewItem> collection = new List<MPMemberOverviewItem>();

        /// <summary>
        /// Port-address mode gives IMemberOverviewEqual and any other mode gives
        /// IMemberOverviewIdentical. With no members, or a first member that is not an
        /// MPMemberSubstitute, the type stays IMemberOverviewEqual. Members of other types are
        /// skipped, so Count can be lower than members.Count.
        /// </summary>
        public MPMemberOverview(SubstituteCollection members)
        {
            ListItemType = typeof(IMemberOverviewEqual);
            if (members != null && members.Count > 0)
            {
                var firstSubstitute = members.FirstOrDefault() as MPMemberSubstitute;
                if (firstSubstitute != null)
                {
                    ListItemType = (firstSubstitute.AssignmentFacade.Mode == AssignmentMode.PortAddress ?
                                    typeof(IMemberOverviewEqual) :
                                    typeof(IMemberOverviewIdentical));
                }

                foreach (var substitute in members)
                {
                    if (substitute is MPMemberSubstitute)
                    {
                        collection.Add(new MPMemberOverviewItem(substitute as MPMemberSubstitute));
                    }
                }
            }
        }
        public int Count
        {
            get
            {
                return collection.Count;
            }
        }
        /// <summary>
        /// An index outside the list returns null rather than throwing.
        /// </summary>
        public object Item(int index)
        {
            return collection.ElementAtOrDefault(index);
        }
        /// <summary>
        /// Hidden from the property grid display.
        /// </summary>
        [Browsable ( false )]
        public Type ListItemType { get; set; }
    }
}
