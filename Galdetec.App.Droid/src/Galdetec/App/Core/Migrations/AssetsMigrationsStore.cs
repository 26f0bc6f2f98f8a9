/*
 * Builds database migrations from SQL files in Android assets, with one folder for upgrades and
 * one for downgrades, and each file named by its version. GetMigrations keeps the versions that
 * lie between the two given versions. For each distinct name it yields a ScriptMigration, reading
 * statements from whichever folders hold that file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Android.Content;

namespace Galdetec.App.Core.Migrations
{
    public class AssetsMigrationsStore : IMigrationsStore
    {
        private Context context;

        public AssetsMigrationsStore(string upgradesFoder, string downgradesFolder, Context context)
        {
            UpgradesFolder = upgradesFoder;
            DowngradesFolder = downgradesFolder;

            this.context = context;
        }

        public string UpgradesFolder { get; private set; }

        public string DowngradesFolder { get; private set; }

        public IEnumerable<IMigration> GetMigrations(Version fromVersion, Version toVersion)
        {
            // Asset names must parse as a Version, such as "1.2" or "1.2.3", with no extension; a
            // name like "1" or "1.2.sql" makes the Version constructor throw.
            var upgrades = context.Assets.List(UpgradesFolder).Where(s => IsVersionInRange(s, fromVersion, toVersion));
            var downgrades = context.Assets.List(DowngradesFolder).Where(s => IsVersionInRange(s, fromVersion, toVersion));

            // Union drops duplicate names, so a version with files in both folders gives one
            // migration carrying both statement lists.
            foreach (var filename in upgrades.Union(downgrades))
            {
                var script = new Script
                {
                    Version = new Version(filename)
                };

                if (upgrades.Any(f => f.Equals(filename)))
                {
                    script.Upgrades = GetSqlScripts(UpgradesFolder, filename);
                }

                if (downgrades.Any(f => f.Equals(filename)))
                {
                    script.Downgrades = GetSqlScripts(DowngradesFolder, filename);
                }

                yield return new ScriptMigration(script);
            }
        }

        private IEnumerable<string> GetSqlScripts(string folder, string filename)
        {
            var path = Path.Combine(folder, filename);

            using (var stream = context.Assets.Open(path))
            {
                // GetParsedScripts is lazy, so ToList reads every statement before the using block
                // disposes the stream.
                return GetParsedScripts(stream).ToList();
            }
        }

        private IEnumerable<string> GetParsedScripts(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                var builder = new StringBuilder();

                string line;

                while ((line = reader.ReadLine()) != null)
                {
                    //Ignore empty strings and comments
                    if (string.IsNullOrWhiteSpace(line) || line.StartsWith("//"))
                    { continue; }

                    //Test last character
                    if (line.EndsWith(";"))
                    {
                        // Continuation lines are trimmed and joined with a space, so "CREATE TABLE
                        // t (" then "id INT);" gives "CREATE TABLE t ( id INT);". Only text closed
                        // by a semicolon is yielded.
                        builder.Append(line.Trim());
                        yield return builder.ToString();
                        builder.Clear();
                    }
                    else
                    {
                        builder.Append(line.Trim());
                        builder.Append(" ");
                    }
                }
            }
        }

        private bool IsVersionInRange(string versionName, Version from, Version to)
        {
            var item = new Version(versionName);

            // The lower bound is excluded and the upper included, in either direction: going from
            // 1.0 to 1.2 and from 1.2 to 1.0 both select 1.1 and 1.2.
            return item > from && item <= to || item > to && item <= from;
        }
    }
}
