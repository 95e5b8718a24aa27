// Stand-in for the Realm .NET SDK (package "Realm", not served here): the members this app calls.
// Objects are kept in memory per database file and written to that file as JSON after every
// write transaction, so what is stored survives a restart of the app.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Realms
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PrimaryKeyAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IgnoredAttribute : Attribute { }

    public abstract class RealmObject
    {
        [JsonIgnore]
        internal Realm Owner { get; set; }

        [JsonIgnore]
        public bool IsManaged => Owner != null;

        /// <summary>
        /// Always true in this stub; in Realm an object becomes invalid once it is removed or its
        /// realm is closed.
        /// </summary>
        [JsonIgnore]
        public bool IsValid => true;
    }

    public class RealmConfiguration
    {
        private readonly string _path;

        public RealmConfiguration(string optionalPath = null)
        {
            _path = optionalPath;
        }

        /// <summary>
        /// The file: with no path, the default file of the app's data folder.
        /// </summary>
        public string DatabasePath => string.IsNullOrEmpty(_path)
            ? Path.Combine(FileSystem.AppDataDirectory, "default.realm")
            : Path.IsPathRooted(_path) ? _path : Path.Combine(FileSystem.AppDataDirectory, _path);

        /// <summary>
        /// Stored only: this stub makes no migration check, so the flag never deletes the file.
        /// </summary>
        public bool ShouldDeleteIfMigrationNeeded { get; set; }
    }

    public class Realm : IDisposable
    {
        private static readonly Dictionary<string, Realm> Instances = new();
        private static readonly JsonSerializerSettings Settings = new() { TypeNameHandling = TypeNameHandling.None };
        private readonly List<RealmObject> _objects = new();
        private readonly object _sync = new();

        private readonly string _path;

        private Realm(RealmConfiguration config, string path)
        {
            Config = config;
            _path = path;
            Load();
        }

        public RealmConfiguration Config { get; }

        public static Realm GetInstance(RealmConfiguration config = null)
        {
            config ??= new RealmConfiguration();
            var path = config.DatabasePath;
            lock (Instances)
            {
                if (!Instances.TryGetValue(path, out var realm))
                {
                    realm = new Realm(config, path);
                    Instances[path] = realm;
                }
                return realm;
            }
        }

        /// <summary>Forgets the open instances, as a restart of the app does.</summary>
        public static void ResetInstances()
        {
            lock (Instances)
                Instances.Clear();
        }

        /// <summary>
        /// Returns a snapshot list, so later adds and removes do not show in a query already taken,
        /// unlike Realm, whose results are live.
        /// </summary>
        public IQueryable<T> All<T>() where T : RealmObject
        {
            lock (_sync)
                return _objects.OfType<T>().ToList().AsQueryable();
        }

        public T Find<T>(object primaryKey) where T : RealmObject
        {
            var key = KeyProperty(typeof(T)) ?? throw new InvalidOperationException($"{typeof(T).Name} has no primary key");
            return All<T>().FirstOrDefault(o => Equals(key.GetValue(o), primaryKey));
        }

        /// <summary>
        /// No write transaction is required here, while Realm throws when Add or Remove is called
        /// outside Write.
        /// </summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            lock (_sync)
            {
                var key = KeyProperty(obj.GetType());
                if (key != null)
                {
                    var existing = _objects.FirstOrDefault(o => o.GetType() == obj.GetType() && Equals(key.GetValue(o), key.GetValue(obj)));
                    if (existing != null && !ReferenceEquals(existing, obj))
                    {
                        if (!update)
                            throw new InvalidOperationException($"An object of type {obj.GetType().Name} with this primary key exists already");
                        _objects.Remove(existing);
                    }
                }
                if (!_objects.Contains(obj))
                    _objects.Add(obj);
                obj.Owner = this;
            }
            return obj;
        }

        public void Remove(RealmObject obj)
        {
            lock (_sync)
            {
                _objects.Remove(obj);
                obj.Owner = null;
            }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            lock (_sync)
                _objects.RemoveAll(o => o is T);
        }

        public void RemoveRange<T>(IQueryable<T> range) where T : RealmObject
        {
            foreach (var item in range.ToList())
                Remove(item);
        }

        public void Write(Action action)
        {
            lock (_sync)
            {
                action();
                Save();
            }
        }

        public T Write<T>(Func<T> function)
        {
            lock (_sync)
            {
                var result = function();
                Save();
                return result;
            }
        }

        public Task WriteAsync(Action action)
        {
            Write(action);
            return Task.CompletedTask;
        }

        public Task<T> WriteAsync<T>(Func<T> function) => Task.FromResult(Write(function));

        /// <summary>
        /// Refresh and Dispose do nothing here; in Realm, Dispose closes the instance and its
        /// objects stop being valid.
        /// </summary>
        public void Refresh() { }

        public void Dispose() { }

        private static System.Reflection.PropertyInfo KeyProperty(Type type) =>
            type.GetProperties().FirstOrDefault(p => p.IsDefined(typeof(PrimaryKeyAttribute), true));

        private void Save()
        {
            var file = new JObject();
            foreach (var group in _objects.GroupBy(o => o.GetType()))
                file[group.Key.AssemblyQualifiedName!] = JArray.FromObject(group.ToList(), JsonSerializer.Create(Settings));
            Directory.CreateDirectory(Path.GetDirectoryName(_path)!);
            File.WriteAllText(_path, file.ToString());
        }

        private void Load()
        {
            if (!File.Exists(_path))
                return;
            var file = JObject.Parse(File.ReadAllText(_path));
            foreach (var property in file.Properties())
            {
                var type = Type.GetType(property.Name);
                if (type == null)
                    continue;
                foreach (var item in (JArray)property.Value)
                {
                    var obj = (RealmObject)item.ToObject(type, JsonSerializer.Create(Settings))!;
                    obj.Owner = this;
                    _objects.Add(obj);
                }
            }
        }
    }
}

namespace Realms.Schema
{
    public class RealmSchema
    {
        private static readonly List<Type> Types = new();

        public static void AddDefaultTypes(IEnumerable<Type> types)
        {
            lock (Types)
                Types.AddRange(types.Where(t => !Types.Contains(t)));
        }
    }
}
