namespace Inkjet.Core.Packages
{
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Orders package names so that every package comes after the packages it depends on.
    /// </summary>
    public class PackageDependencySolver
    {
        private readonly List<string> m_Packages = new List<string>();
        private readonly Dictionary<string, List<string>> m_Dependencies = new Dictionary<string, List<string>>();

        /// <summary>
        /// Gets the number of packages added.
        /// </summary>
        public int PackageCount
        {
            get { return m_Packages.Count; }
        }

        /// <summary>
        /// Adds a package by name; a name added before is kept once.
        /// </summary>
        public void AddPackage(string name)
        {
            if (!m_Packages.Contains(name))
            {
                m_Packages.Add(name);
            }
        }

        /// <summary>
        /// Records that <paramref name="dependingPackage"/> needs <paramref name="dependentPackage"/>.
        /// </summary>
        public void AddDependency(string dependingPackage, string dependentPackage)
        {
            List<string> dependencies;
            if (!m_Dependencies.TryGetValue(dependingPackage, out dependencies))
            {
                dependencies = new List<string>();
                m_Dependencies.Add(dependingPackage, dependencies);
            }
            if (!dependencies.Contains(dependentPackage))
            {
                dependencies.Add(dependentPackage);
            }
        }

        /// <summary>
        /// Returns the package names, each after its dependencies.
        /// </summary>
        /// <exception cref="DependencyNotFoundException">A dependency names a package that was not added.</exception>
        /// <exception cref="CyclicDependencyException">The dependencies form a cycle.</exception>
        public string[] Solve()
        {
            foreach (KeyValuePair<string, List<string>> entry in m_Dependencies)
            {
                foreach (string dependency in entry.Value)
                {
                    if (!m_Packages.Contains(dependency))
                    {
                        throw new DependencyNotFoundException(string.Format(CultureInfo.CurrentCulture,
                            "Package '{0}' depends on '{1}', which was not found.", entry.Key, dependency));
                    }
                }
            }

            var sorted = new List<string>(m_Packages.Count);
            var visiting = new List<string>();
            foreach (string package in m_Packages)
            {
                Visit(package, sorted, visiting);
            }
            return sorted.ToArray();
        }

        private void Visit(string package, List<string> sorted, List<string> visiting)
        {
            if (sorted.Contains(package))
            {
                return;
            }
            if (visiting.Contains(package))
            {
                visiting.Add(package);
                throw new CyclicDependencyException(string.Format(CultureInfo.CurrentCulture,
                    "Cyclic package dependency: {0}", string.Join(" -> ", visiting.ToArray())));
            }

            visiting.Add(package);
            List<string> dependencies;
            if (m_Dependencies.TryGetValue(package, out dependencies))
            {
                foreach (string dependency in dependencies)
                {
                    Visit(dependency, sorted, visiting);
                }
            }
            visiting.Remove(package);
            sorted.Add(package);
        }
    }
}
