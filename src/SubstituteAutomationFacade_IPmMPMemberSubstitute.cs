/*
 * Exposes a multiprocessor member substitute to COM automation clients. The public members forward
 * to AutomatedObject from the base class, and BoardDetails and IOPlatforms go through the assigned
 * platform to a DS1005 or DS1006 facade. The explicit IPmMPMemberSubstitute members are the entry
 * points COM calls. Each one checks m_STAInvoker. When the call is on the wrong thread, it binds a
 * delegate to its own explicit member by name and hands it to the invoker. On the right thread, it
 * runs the public member of the same name inside an AutomationFlag(true) scope.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Assignment;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformAdapterObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformObjects.Common.Resources;

namespace torneTec.MPExperimentAdapter
{
    /// <summary>
    /// Automation facade of a Multiprocessor member substitute.
    /// Calls of the automation interface are dispatched to the STA thread.
    /// </summary>
    [ComDefaultInterface(typeof(IPmMPMemberSubstitute))]
    [ComVisible(true)]
    public class SubstituteAutomationFacade_IPmMPMemberSubstitute : SubstituteAutomationFacade, IPmMPMemberSubstitute
    {
        /// <summary>
        /// One invoker per facade instance; every explicit interface member asks it whether the
        /// current thread must hand the call off.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public SubstituteAutomationFacade_IPmMPMemberSubstitute()
        {
        }

        public object ActiveVariableDescription
        {
            get { return AutomatedObject.ActiveVariableDescription; }
        }

        public IPmMPMemberAssignment Assignment
        {
            // Casts AutomatedObject to MPMemberSubstitute, so a different automated object type
            // causes an InvalidCastException.
            get { return ((MPMemberSubstitute)AutomatedObject).AssignmentFacade; }
        }

        public Capabilities Capabilities
        {
            // A fixed answer that does not depend on connection or assignment state.
            get { return Capabilities.Connect | Capabilities.Disconnect; }
        }

        public void Connect()
        {
            AutomatedObject.Connect();
        }

        public ConnectionState ConnectionState
        {
            get { return AutomatedObject.ConnectionState; }
        }

        public void Disconnect()
        {
            AutomatedObject.Disconnect();
        }

        public string DisplayName
        {
            get { return AutomatedObject.DisplayName; }
        }

        public bool IsAssignable
        {
            get { return AutomatedObject.IsAssignable; }
        }

        public string Name
        {
            get { return AutomatedObject.Name; }
        }

        public PlatformType Type
        {
            get { return AutomatedObject.Type; }
        }

        public string UniqueName
        {
            get { return AutomatedObject.UniqueName; }
        }

        public object VariableDescriptions
        {
            get { return AutomatedObject.VariableDescriptions; }
        }

        /// <summary>
        /// Gets the board details of the assigned DS1005 or DS1006 platform, or null if there is none.
        /// </summary>
        public object BoardDetails
        {
            get
            {
                // If nothing is assigned, or the assigned platform is not an IFacadeFactory, the
                // `as` cast gives null and the getter returns null.
                IPlatformObject assignedPlatform = ((IPlatformAssignment2)AutomatedObject).AssignedPlatform;
                IFacadeFactory facadeFactory = assignedPlatform as IFacadeFactory;
                if (facadeFactory != null)
                {
                    // The provided platform type decides which facade interface to request; any
                    // type other than DS1005 or DS1006 falls through to the null result.
                    switch (assignedPlatform.ProvidedPlatformType)
                    {
                        case PlatformType.DS1005:
                            {
                                // The facade is created with a null hardware node; if the result
                                // does not implement IPmDS1005Platform, the break leads to the
                                // null return.
                                IPmDS1005Platform ds1005Facade = facadeFactory.NewFacade((IHardwareNode)null) as IPmDS1005Platform;
                                if (ds1005Facade != null)
                                    return ds1005Facade.BoardDetails;
                                break;
                            }
                        case PlatformType.DS1006:
                            {
                                IPmDS1006Platform ds1006Facade = facadeFactory.NewFacade((IHardwareNode)null) as IPmDS1006Platform;
                                if (ds1006Facade != null)
                                    return ds1006Facade.BoardDetails;
                                break;
                            }
                    }
                }
                // Reached when there is no factory, the type is unsupported, or the facade has the
                // wrong interface.
                return null;
            }
        }

        /// <summary>
        /// Gets the I/O platforms of the assigned DS1005 or DS1006 platform.
        /// </summary>
        /// <exception cref="COMException">No suitable platform is assigned.</exception>
        public IPmIOPlatforms IOPlatforms
        {
            get
            {
                // Same lookup as BoardDetails, but every failure path ends in an exception instead
                // of null.
                IPlatformObject assignedPlatform = ((IPlatformAssignment2)AutomatedObject).AssignedPlatform;
                IFacadeFactory facadeFactory = assignedPlatform as IFacadeFactory;
                if (facadeFactory != null)
                {
                    switch (assignedPlatform.ProvidedPlatformType)
                    {
                        case PlatformType.DS1005:
                            {
                                IPmDS1005Platform ds1005Facade = facadeFactory.NewFacade((IHardwareNode)null) as IPmDS1005Platform;
                                if (ds1005Facade != null)
                                    return ds1005Facade.IOPlatforms;
                                break;
                            }
                        case PlatformType.DS1006:
                            {
                                IPmDS1006Platform ds1006Facade = facadeFactory.NewFacade((IHardwareNode)null) as IPmDS1006Platform;
                                if (ds1006Facade != null)
                                    return ds1006Facade.IOPlatforms;
                                break;
                            }
                    }
                }
                // All failure cases give this one COMException with the
                // not-readable-while-disconnected message, whatever the actual cause.
                throw new COMException(CommonResources.IDS_EXCEPT_PROP_NOT_READABLE_WHILE_DISCONNECTED);
            }
        }

        IPmMPMemberAssignment IPmMPMemberSubstitute.Assignment
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // CreateDelegate binds by the metadata name of the explicit interface getter,
                    // which is namespace plus interface plus get_Assignment. If the interface is
                    // renamed or moved to another namespace, this string fails only at run time
                    // with an ArgumentException, not at compile time.
                    var call = (STAInvoker.STACallWrapper<IPmMPMemberAssignment>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<IPmMPMemberAssignment>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_Assignment");
                    // The invoker runs the delegate on its thread, which re-enters this same
                    // getter; there InvokeRequired is false, so the call falls through to the
                    // direct path below.
                    return m_STAInvoker.Call<IPmMPMemberAssignment>(call);
                }
                // The flag is set for the duration of the public member call and reset when the
                // using block disposes it, including when an exception is thrown.
                using (new AutomationFlag(true))
                {
                    // Refers to the public Assignment property, not this explicit member, so it
                    // does not recurse.
                    return Assignment;
                }
            }
        }

        object IPmMPMemberSubstitute.BoardDetails
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<object>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_BoardDetails");
                    // The result is returned as object, so the BoardDetails null case passes
                    // unchanged to the caller on the other thread.
                    return m_STAInvoker.Call<object>(call);
                }
                using (new AutomationFlag(true))
                {
                    return BoardDetails;
                }
            }
        }

        string IPmMPMemberSubstitute.Name
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_Name");
                    // Same hand-off pattern; only the member name in the string and the wrapper's
                    // type argument change between these wrappers.
                    return m_STAInvoker.Call<string>(call);
                }
                using (new AutomationFlag(true))
                {
                    return Name;
                }
            }
        }

        string IPmMPMemberSubstitute.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_DisplayName");
                    return m_STAInvoker.Call<string>(call);
                }
                using (new AutomationFlag(true))
                {
                    return DisplayName;
                }
            }
        }

        string IPmMPMemberSubstitute.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<string>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_UniqueName");
                    return m_STAInvoker.Call<string>(call);
                }
                using (new AutomationFlag(true))
                {
                    return UniqueName;
                }
            }
        }

        bool IPmMPMemberSubstitute.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<bool>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_IsAssignable");
                    // Value results such as bool come back through the generic wrapper type.
                    return m_STAInvoker.Call<bool>(call);
                }
                using (new AutomationFlag(true))
                {
                    return IsAssignable;
                }
            }
        }

        ConnectionState IPmMPMemberSubstitute.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<ConnectionState>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<ConnectionState>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_ConnectionState");
                    return m_STAInvoker.Call<ConnectionState>(call);
                }
                using (new AutomationFlag(true))
                {
                    return ConnectionState;
                }
            }
        }

        Capabilities IPmMPMemberSubstitute.Capabilities
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<Capabilities>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<Capabilities>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_Capabilities");
                    return m_STAInvoker.Call<Capabilities>(call);
                }
                using (new AutomationFlag(true))
                {
                    // Inside the class, the simple name Capabilities resolves to the property, so
                    // the public getter runs, not the enum type.
                    return Capabilities;
                }
            }
        }

        PlatformType IPmMPMemberSubstitute.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<PlatformType>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_Type");
                    return m_STAInvoker.Call<PlatformType>(call);
                }
                using (new AutomationFlag(true))
                {
                    // Likewise, Type here is the property declared above and not System.Type.
                    return Type;
                }
            }
        }

        object IPmMPMemberSubstitute.VariableDescriptions
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<object>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_VariableDescriptions");
                    return m_STAInvoker.Call<object>(call);
                }
                using (new AutomationFlag(true))
                {
                    return VariableDescriptions;
                }
            }
        }

        object IPmMPMemberSubstitute.ActiveVariableDescription
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<object>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<object>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_ActiveVariableDescription");
                    return m_STAInvoker.Call<object>(call);
                }
                using (new AutomationFlag(true))
                {
                    return ActiveVariableDescription;
                }
            }
        }

        IPmIOPlatforms IPmMPMemberSubstitute.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var call = (STAInvoker.STACallWrapper<IPmIOPlatforms>)Delegate.CreateDelegate(
                        typeof(STAInvoker.STACallWrapper<IPmIOPlatforms>), this,
                        "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.get_IOPlatforms");
                    // If IOPlatforms throws its COMException on the invoker's thread, whether and
                    // how it reaches the caller depends on STAInvoker.Call.
                    return m_STAInvoker.Call<IPmIOPlatforms>(call);
                }
                using (new AutomationFlag(true))
                {
                    // Exceptions from IOPlatforms leave the using block after AutomationFlag is
                    // disposed.
                    return IOPlatforms;
                }
            }
        }

        void IPmMPMemberSubstitute.Connect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Void members use the non-generic STACallWrapperVoid and the matching non-generic
                // Call overload.
                var call = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.Connect");
                m_STAInvoker.Call(call);
                // Returning here stops Connect from running a second time on the calling thread
                // after the invoker has already run it.
                return;
            }
            using (new AutomationFlag(true))
            {
                Connect();
            }
        }

        void IPmMPMemberSubstitute.Disconnect()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var call = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(
                    typeof(STAInvoker.STACallWrapperVoid), this,
                    "torneTec.PlatformManagement.Automation.IPmMPMemberSubstitute.Disconnect");
                m_STAInvoker.Call(call);
                // Returning here stops Disconnect from running a second time on the calling thread
                // after the invoker has already run it.
                return;
            }
            using (new AutomationFlag(true))
            {
                Disconnect();
            }
        }
    }
}
