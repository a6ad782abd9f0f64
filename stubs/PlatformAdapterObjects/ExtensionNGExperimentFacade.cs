// Stand-in for the host program's framework, written from the project's callers:
// torneTec.PlatformAdapterObjects.
using System.Collections.Generic;
using torneTec.Common.ComBase;

namespace torneTec.PlatformAdapterObjects
{
    /// <summary>
    /// The experiment attributes of an extension, as the host stores them with the experiment.
    /// </summary>
    public class ExtensionNGExperimentFacade
    {
        private readonly PropertyTable properties = new PropertyTable();
        private readonly Dictionary<string, Strings> visualisations = new Dictionary<string, Strings>();

        public ExtensionNGExperimentFacade(ExtensionNGBase owner)
        {
            Owner = owner;
        }

        protected ExtensionNGBase Owner { get; private set; }

        /// <summary>
        /// Called by the host once the extension is created.
        /// </summary>
        public void Initialize()
        {
            InitializeProperties();
        }

        /// <summary>
        /// Adds the attributes of the extension.
        /// </summary>
        protected virtual void InitializeProperties()
        {
            AddProperty("Name", Owner.Name);
        }

        /// <summary>
        /// Adds an attribute; an existing one is kept.
        /// </summary>
        public void AddProperty(string name, object value)
        {
            properties.AddIfMissing(name, value);
        }

        public void SetProperty(string name, object value)
        {
            properties[name] = value;
        }

        /// <summary>
        /// The value of an attribute, or null.
        /// </summary>
        public object GetProperty(string name)
        {
            return properties.Get(name);
        }

        /// <summary>
        /// Sets the texts the host shows for an attribute.
        /// </summary>
        public void SetPropertyVisualisation(string name, int mode, Strings texts)
        {
            visualisations[name] = texts;
        }
    }

    /// <summary>
    /// Named attributes, where adding keeps an existing value and setting replaces it.
    /// </summary>
    internal class PropertyTable : Dictionary<string, object>
    {
        public void AddIfMissing(string name, object value)
        {
            if (!ContainsKey(name))
            {
                this[name] = value;
            }
        }

        public object Get(string name)
        {
            object value;
            return TryGetValue(name, out value) ? value : null;
        }
    }
}
