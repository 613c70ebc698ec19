// Stand-in for Zenject (dependency injection framework, not served by any registry):
// DiContainer with its bindings, the fluent binder and InjectContext.
// Types are only made through a binding (no auto-building of unbound concrete types),
// except DiContainer, which resolves to itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>Given to FromMethod: what is being resolved, and for whom.</summary>
    public class InjectContext
    {
        /// <summary>
        /// Only Container is set in this stub; Zenject's InjectContext also tells the object being
        /// injected and the member's type.
        /// </summary>
        public DiContainer Container { get; internal set; }
    }

    internal class Binding
    {
        public readonly List<Type> Contracts = new List<Type>();
        public Type Concrete;
        public Func<Type, object> Make;   // (type of the object being injected) -> instance; null = build Concrete
        public Type WhenInto;
        public bool Single, NonLazy, Made;
        public object Instance;
        public override string ToString() => string.Join("/", Contracts.Select(DiContainer.Name));
    }

    /// <summary>The fluent binder returned by Bind, BindInterfacesAndSelfTo, BindInstance and DeclareSignal.</summary>
    public class ConcreteBinder<TContract>
    {
        private readonly DiContainer _container;
        internal readonly Binding B;

        internal ConcreteBinder(DiContainer container, Binding binding)
        {
            _container = container;
            B = binding;
        }

        public ConcreteBinder<TContract> FromInstance(TContract instance)
        {
            B.Make = _ => instance;
            B.Single = true;
            return this;
        }

        public ConcreteBinder<TContract> FromMethod(Func<InjectContext, TContract> method)
        {
            B.Make = _ => method(new InjectContext { Container = _container });
            return this;
        }

        public ConcreteBinder<TContract> FromComponentInNewPrefab(Object prefab)
        {
            if (prefab == null)
                throw new ZenjectException($"FromComponentInNewPrefab for {B}: the prefab is null");
            B.Make = _ => _container.InstantiatePrefabForComponent(B.Concrete, prefab, null);
            return this;
        }

        public ConcreteBinder<TContract> FromComponentInHierarchy()
        {
            B.Make = _ =>
            {
                foreach (var c in Object.FindObjectsOfType<Component>(false))
                    if (c != null && B.Concrete.IsInstanceOfType(c))
                        return c;
                throw new ZenjectException($"FromComponentInHierarchy: no active {DiContainer.Name(B.Concrete)} in the scene (binding {B})");
            };
            return this;
        }

        public ConcreteBinder<TContract> FromFactory<TFactory>() where TFactory : IFactory<TContract>
        {
            B.Make = _ => ((TFactory)_container.Instantiate(typeof(TFactory))).Create();
            return this;
        }

        /// <summary>The binding is seen only when the object being built or injected is a TTarget,
        /// and then it wins over the unconditional bindings of the same type.</summary>
        public ConcreteBinder<TContract> WhenInjectedInto<TTarget>()
        {
            B.WhenInto = typeof(TTarget);
            return this;
        }

        public ConcreteBinder<TContract> AsSingle()
        {
            B.Single = true;
            return this;
        }

        public ConcreteBinder<TContract> NonLazy()
        {
            B.NonLazy = true;
            return this;
        }
    }

    public class DiContainer
    {
        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, List<Binding>> _byContract = new Dictionary<Type, List<Binding>>();
        private readonly Dictionary<Type, MemberInfo[]> _members = new Dictionary<Type, MemberInfo[]>();
        private readonly HashSet<Binding> _building = new HashSet<Binding>();
        private readonly List<string> _chain = new List<string>();
        private readonly HashSet<object> _injected = new HashSet<object>(ReferenceEqualityComparer.Instance);

        public DiContainer()
        {
            BindInstance(this);
        }

        // ---------- binding ----------

        public ConcreteBinder<T> Bind<T>() => new ConcreteBinder<T>(this, Add(typeof(T), new[] { typeof(T) }));

        /// <summary>Binds T and every interface it implements to one provider.</summary>
        public ConcreteBinder<T> BindInterfacesAndSelfTo<T>() =>
            new ConcreteBinder<T>(this, Add(typeof(T), new[] { typeof(T) }.Concat(typeof(T).GetInterfaces())));

        public ConcreteBinder<T> BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        /// <summary>Old-style signal: one shared instance of the signal class.</summary>
        public ConcreteBinder<T> DeclareSignal<T>() => Bind<T>().AsSingle();

        private Binding Add(Type concrete, IEnumerable<Type> contracts)
        {
            var b = new Binding { Concrete = concrete };
            foreach (var c in contracts.Distinct())
            {
                b.Contracts.Add(c);
                if (!_byContract.TryGetValue(c, out var list))
                    _byContract[c] = list = new List<Binding>();
                list.Add(b);
            }
            _bindings.Add(b);
            return b;
        }

        /// <summary>Makes the NonLazy bindings (SceneContext calls it after installing).</summary>
        public void ResolveRoots()
        {
            foreach (var b in _bindings.ToArray())
                if (b.NonLazy)
                    Provide(b, null);
        }

        // ---------- resolving ----------

        public T Resolve<T>() => (T)Resolve(typeof(T));

        public object Resolve(Type type) => ResolveMember(type, null, null);

        public List<T> ResolveAll<T>() => (List<T>)ResolveAll(typeof(T), null);

        private List<Binding> Visible(Type contract, Type target)
        {
            if (!_byContract.TryGetValue(contract, out var all))
                return new List<Binding>();
            var conditional = all.Where(b => b.WhenInto != null && target != null && b.WhenInto.IsAssignableFrom(target)).ToList();
            return conditional.Count > 0 ? conditional : all.Where(b => b.WhenInto == null).ToList();
        }

        private IList ResolveAll(Type element, Type target)
        {
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
            if (_byContract.TryGetValue(element, out var all))
                foreach (var b in all.Where(b => b.WhenInto == null || (target != null && b.WhenInto.IsAssignableFrom(target))).ToArray())
                    list.Add(Provide(b, target));
            return list;
        }

        /// <summary>Resolves a constructor/method parameter, field or property of type `type` for an object of type `target`.</summary>
        private object ResolveMember(Type type, Type target, string member, bool optional = false, object fallback = null)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return ResolveAll(type.GetGenericArguments()[0], target);
            var found = Visible(type, target);
            if (found.Count == 1)
                return Provide(found[0], target);
            if (found.Count == 0 && optional)
                return fallback;
            string who = target == null ? "a direct Resolve" : $"{Name(target)}{(member == null ? "" : "." + member)}";
            string chain = _chain.Count == 0 ? "" : $" (while building {string.Join(" -> ", _chain)})";
            if (found.Count == 0)
                throw new ZenjectException($"Unable to resolve {Name(type)} for {who}{chain}: no binding. Add Container.Bind<{Name(type)}>() to an installer.");
            throw new ZenjectException($"Unable to resolve {Name(type)} for {who}{chain}: {found.Count} bindings match; ask for List<{Name(type)}> or bind it once.");
        }

        private object Provide(Binding b, Type target)
        {
            if (b.Single && b.Made)
                return b.Instance;
            if (!_building.Add(b))
                throw new ZenjectException($"Circular dependency: {string.Join(" -> ", _chain)} -> {Name(b.Concrete)}");
            _chain.Add(Name(b.Concrete));
            try
            {
                object made = b.Make != null ? b.Make(target) : Instantiate(b.Concrete);
                if (b.Single)
                {
                    b.Instance = made;
                    b.Made = true;
                }
                return made;
            }
            finally
            {
                _building.Remove(b);
                _chain.RemoveAt(_chain.Count - 1);
            }
        }

        // ---------- building and injecting ----------

        internal object Instantiate(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type))
                throw new ZenjectException($"Cannot build {Name(type)} with a constructor: it is a Unity object");
            if (type.IsAbstract || type.IsInterface)
                throw new ZenjectException($"Cannot build {Name(type)}: it is abstract; bind it To<> a concrete type");
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute), true))
                       ?? ctors.Where(c => c.IsPublic).OrderBy(c => c.GetParameters().Length).FirstOrDefault()
                       ?? (ctors.Length == 1 ? ctors[0] : null);
            if (ctor == null)
                throw new ZenjectException($"Cannot build {Name(type)}: no public constructor");
            var args = ctor.GetParameters()
                .Select(p => ResolveMember(p.ParameterType, type, "ctor(" + p.Name + ")", p.HasDefaultValue, p.HasDefaultValue ? p.DefaultValue : null))
                .ToArray();
            object obj;
            try
            {
                obj = ctor.Invoke(args);
            }
            catch (TargetInvocationException e)
            {
                throw new ZenjectException($"The constructor of {Name(type)} threw: {e.InnerException?.Message}", e.InnerException);
            }
            Inject(obj);
            return obj;
        }

        /// <summary>Fills the [Inject] fields, properties and methods of an existing object (base classes first).</summary>
        public void Inject(object obj)
        {
            if (obj == null)
                throw new ZenjectException("Inject(null)");
            var type = obj.GetType();
            _injected.Add(obj);
            foreach (var m in Members(type))
            {
                try
                {
                    switch (m)
                    {
                        case FieldInfo f:
                            // Fields and properties are always required here, so a missing binding
                            // throws; Zenject skips a member marked [Inject(Optional = true)] when
                            // nothing is bound.
                            f.SetValue(obj, ResolveMember(f.FieldType, type, f.Name));
                            break;
                        case PropertyInfo p:
                            p.SetValue(obj, ResolveMember(p.PropertyType, type, p.Name));
                            break;
                        case MethodInfo mi:
                            mi.Invoke(obj, mi.GetParameters()
                                .Select(p => ResolveMember(p.ParameterType, type, mi.Name + "(" + p.Name + ")", p.HasDefaultValue, p.HasDefaultValue ? p.DefaultValue : null))
                                .ToArray());
                            break;
                    }
                }
                catch (TargetInvocationException e)
                {
                    throw new ZenjectException($"The [Inject] method {Name(type)}.{m.Name} threw: {e.InnerException?.Message}", e.InnerException);
                }
            }
        }

        private MemberInfo[] Members(Type type)
        {
            if (_members.TryGetValue(type, out var cached))
                return cached;
            var chain = new List<Type>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                chain.Insert(0, t);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var fields = new List<MemberInfo>();
            var methods = new List<MemberInfo>();
            foreach (var t in chain)
            {
                fields.AddRange(t.GetFields(flags).Where(f => f.IsDefined(typeof(InjectAttribute), true)));
                fields.AddRange(t.GetProperties(flags).Where(p => p.IsDefined(typeof(InjectAttribute), true) && p.GetSetMethod(true) != null));
                methods.AddRange(t.GetMethods(flags).Where(m => m.IsDefined(typeof(InjectAttribute), true)));
            }
            return _members[type] = fields.Concat(methods).ToArray();
        }

        /// <summary>True when the container made or injected this object.</summary>
        internal bool WasInjected(object obj) => _injected.Contains(obj);

        // ---------- prefabs ----------

        public GameObject InstantiatePrefab(Object prefab) => InstantiatePrefab(prefab, null);

        /// <summary>Clones the prefab inactive, injects every MonoBehaviour of the clone, then gives the clone
        /// the prefab's active flag, so Awake/OnEnable see their injected members.</summary>
        public GameObject InstantiatePrefab(Object prefab, Transform parent)
        {
            var source = prefab as GameObject ?? (prefab as Component)?.gameObject;
            if (source == null)
                throw new ZenjectException($"InstantiatePrefab: {(prefab == null ? "the prefab is null" : prefab.name + " is neither a GameObject nor a component")}");
            bool active = source.activeSelf;
            source.SetActive(false);
            GameObject clone;
            try
            {
                clone = parent == null ? Object.Instantiate(source) : Object.Instantiate(source, parent);
            }
            finally
            {
                source.SetActive(active);
            }
            foreach (var mb in clone.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(mb);
            clone.SetActive(active);
            return clone;
        }

        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parent) => (T)InstantiatePrefabForComponent(typeof(T), prefab, parent);

        internal object InstantiatePrefabForComponent(Type type, Object prefab, Transform parent)
        {
            var clone = InstantiatePrefab(prefab, parent);
            foreach (var c in clone.GetComponentsInChildren<Component>(true))
                if (type.IsInstanceOfType(c))
                    return c;
            throw new ZenjectException($"The prefab {prefab.name} has no component {Name(type)}");
        }

        internal static string Name(Type t) =>
            !t.IsGenericType ? t.Name : t.Name.Substring(0, t.Name.IndexOf('`')) + "<" + string.Join(", ", t.GetGenericArguments().Select(Name)) + ">";
    }
}
