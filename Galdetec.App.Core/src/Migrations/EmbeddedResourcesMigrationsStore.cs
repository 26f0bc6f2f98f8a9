/*
 * Turns SQL scripts embedded as assembly resources into ScriptMigration objects for a version
 * range. GetMigrations lists the resource names under the upgrades and downgrades folders and
 * keeps the versions inside the range. It then builds one Script per version, holding that
 * version's upgrade statements, its downgrade statements or both. GetSqlScripts reads one resource
 * line by line and splits it into statements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Galdetec.App.Core.Migrations
{
    /// <summary>
    /// Reads SQL migrations embedded in an assembly under the logical names "folder/version", e.g.
    /// "Scripts/Upgrades/1.0.0". Statements end with ";" and may span lines; blank lines and lines
    /// starting with "//" are skipped, as in the Android assets store.
    /// </summary>
    public class EmbeddedResourcesMigrationsStore : IMigrationsStore
    {
        private readonly Assembly _assembly;

        public EmbeddedResourcesMigrationsStore(Assembly assembly, string upgradesFolder, string downgradesFolder)
        {
            _assembly = assembly;
            UpgradesFolder = upgradesFolder;
            DowngradesFolder = downgradesFolder;
        }

        public string UpgradesFolder { get; private set; }

        public string DowngradesFolder { get; private set; }

        public IEnumerable<IMigration> GetMigrations(Version fromVersion, Version toVersion)
        {
            // Every resource name under a folder is parsed as a Version, so a name that is not a
            // version makes this throw.
            var upgrades = GetVersions(UpgradesFolder).Where(v => IsVersionInRange(v, fromVersion, toVersion)).ToList();
            var downgrades = GetVersions(DowngradesFolder).Where(v => IsVersionInRange(v, fromVersion, toVersion)).ToList();

            // Union drops duplicates, so a version with both kinds of script yields one migration.
            // The order follows the resource names and is not sorted here.
            foreach (var version in upgrades.Union(downgrades))
            {
                yield return new ScriptMigration(new Script
                {
                    Version = new Version(version),
                    Upgrades = upgrades.Contains(version) ? GetSqlScripts(UpgradesFolder, version) : null,
                    Downgrades = downgrades.Contains(version) ? GetSqlScripts(DowngradesFolder, version) : null
                });
            }
        }

        private IEnumerable<string> GetVersions(string folder)
        {
            // Backslashes are mapped to slashes and a trailing slash is normalized, so
            // "Scripts/Upgrades/" matches "Scripts/Upgrades/1.0.0" and gives "1.0.0".
            var prefix = folder.TrimEnd('/') + "/";
            return _assembly.GetManifestResourceNames()
                .Select(n => n.Replace('\\', '/'))
                .Where(n => n.StartsWith(prefix, StringComparison.Ordinal))
                .Select(n => n.Substring(prefix.Length));
        }

        private IEnumerable<string> GetSqlScripts(string folder, string version)
        {
            var name = _assembly.GetManifestResourceNames()
                .First(n => n.Replace('\\', '/') == folder.TrimEnd('/') + "/" + version);

            using (var reader = new StreamReader(_assembly.GetManifestResourceStream(name)))
            {
                var scripts = new List<string>();
                var builder = new StringBuilder();
                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    if (string.IsNullOrWhiteSpace(line) || line.StartsWith("//"))
                        continue;

                    builder.Append(line.Trim());
                    // A statement ends with a line that ends in ";". Otherwise a space joins the
                    // line to the next one, so "CREATE TABLE A (" and "Id INTEGER);" become
                    // "CREATE TABLE A ( Id INTEGER);". Text after the last ";" is not returned.
                    if (line.TrimEnd().EndsWith(";"))
                    {
                        scripts.Add(builder.ToString());
                        builder.Clear();
                    }
                    else
                    {
                        builder.Append(" ");
                    }
                }

                return scripts;
            }
        }

        private bool IsVersionInRange(string versionName, Version from, Version to)
        {
            var item = new Version(versionName);
            // The range excludes from and includes to, in either direction. Both 1.0.0→1.2.0 and
            // 1.2.0→1.0.0 keep 1.1.0 and 1.2.0, and equal versions keep nothing.
            return item > from && item <= to || item > to && item <= from;
        }
    }
}
