// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass/AndroidJavaException: Java calls go to the
// C# type whose full name is the Java class name ("a.b.C"), found in any loaded assembly, by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    public partial class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message)
            : base(message)
        {
        }

        public AndroidJavaException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    public partial class AndroidJavaObject : IDisposable
    {
        // The C# type standing in for the Java class, and the instance (null for a class).
        internal Type m_Type;
        internal object m_Instance;

        internal AndroidJavaObject()
        {
        }

        internal AndroidJavaObject(object instance)
        {
            m_Instance = instance;
            m_Type = instance.GetType();
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Type = FindClass(className);
            object[] callArgs = Unwrap(args);
            foreach (ConstructorInfo ctor in m_Type.GetConstructors())
            {
                if (Matches(ctor.GetParameters(), callArgs))
                {
                    m_Instance = Invoke(() => ctor.Invoke(callArgs));
                    return;
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " with " + callArgs.Length + " arguments");
        }

        // The C# object this wraps (the host and plug-in stand-ins may look at it).
        public object Instance { get { return m_Instance; } }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the reference to the
        /// Java object.
        /// </summary>
        public void Dispose()
        {
        }

        public static Type FindClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = assembly.GetType(className, false);
                if (t != null) return t;
            }
            throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        private static object[] Unwrap(object[] args)
        {
            if (args == null) return new object[0];
            object[] res = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                res[i] = args[i];
            }
            return res;
        }

        // Whether the arguments suit the parameters; an AndroidJavaObject argument is passed as itself
        // when the parameter takes it, otherwise as the C# object it wraps (rewritten in place).
        private static bool Matches(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length) return false;
            for (int i = 0; i < args.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                object a = args[i];
                if (a == null)
                {
                    if (p.IsValueType) return false;
                    continue;
                }
                if (p.IsInstanceOfType(a)) continue;
                AndroidJavaObject wrapper = a as AndroidJavaObject;
                if (wrapper != null && wrapper.m_Instance != null && p.IsInstanceOfType(wrapper.m_Instance)) continue;
                return false;
            }
            for (int i = 0; i < args.Length; i++)
            {
                AndroidJavaObject wrapper = args[i] as AndroidJavaObject;
                if (wrapper != null && !parameters[i].ParameterType.IsInstanceOfType(wrapper)) args[i] = wrapper.m_Instance;
            }
            return true;
        }

        private static object Invoke(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (TargetInvocationException ex)
            {
                Exception inner = ex.InnerException ?? ex;
                if (inner is AndroidJavaException) throw inner;
                throw new AndroidJavaException(inner.GetType().FullName + ": " + inner.Message, inner);
            }
        }

        private object CallMethod(bool isStatic, string methodName, object[] args)
        {
            object[] callArgs = Unwrap(args);
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy
                | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // The first method whose name and argument count and types fit is called, in the order
            // reflection lists them, unlike Unity, which looks a method up by a JNI signature
            // built from the argument types.
            foreach (MethodInfo method in m_Type.GetMethods(flags))
            {
                if (method.Name != methodName || method.IsGenericMethodDefinition) continue;
                if (!Matches(method.GetParameters(), callArgs)) continue;
                object target = isStatic ? null : m_Instance;
                return Invoke(() => method.Invoke(target, callArgs));
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + m_Type.FullName + "." + methodName + " with " + callArgs.Length + " arguments");
        }

        private object GetMember(bool isStatic, string fieldName)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy
                | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            object target = isStatic ? null : m_Instance;
            FieldInfo field = m_Type.GetField(fieldName, flags);
            if (field != null) return field.GetValue(target);
            PropertyInfo property = m_Type.GetProperty(fieldName, flags);
            if (property != null) return Invoke(() => property.GetValue(target, null));
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_Type.FullName + "." + fieldName);
        }

        private void SetMember(bool isStatic, string fieldName, object value)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy
                | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            object target = isStatic ? null : m_Instance;
            FieldInfo field = m_Type.GetField(fieldName, flags);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
            PropertyInfo property = m_Type.GetProperty(fieldName, flags);
            if (property != null)
            {
                Invoke(() =>
                {
                    property.SetValue(target, value, null);
                    return null;
                });
                return;
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_Type.FullName + "." + fieldName);
        }

        private static ReturnType Convert<ReturnType>(object value)
        {
            if (value == null) return default(ReturnType);
            if (value is ReturnType) return (ReturnType)value;
            if (typeof(ReturnType) == typeof(AndroidJavaObject)) return (ReturnType)(object)new AndroidJavaObject(value);
            if (typeof(ReturnType) == typeof(string)) return (ReturnType)(object)value.ToString();
            return (ReturnType)System.Convert.ChangeType(value, typeof(ReturnType));
        }

        public void Call(string methodName, params object[] args)
        {
            CallMethod(false, methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(CallMethod(false, methodName, args));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            CallMethod(true, methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return Convert<ReturnType>(CallMethod(true, methodName, args));
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            return Convert<FieldType>(GetMember(false, fieldName));
        }

        public void Set<FieldType>(string fieldName, FieldType val)
        {
            SetMember(false, fieldName, val);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return Convert<FieldType>(GetMember(true, fieldName));
        }

        public void SetStatic<FieldType>(string fieldName, FieldType val)
        {
            SetMember(true, fieldName, val);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            m_Type = FindClass(className);
        }
    }
}
