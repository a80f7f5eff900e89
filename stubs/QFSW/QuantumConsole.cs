// Stand-in for Quantum Console (QFSW.QC): [Command] methods found by reflection in the loaded assemblies and invoked
// from a typed line (host: QuantumConsole.InvokeCommand(line)), with the theme colours the commands read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace QFSW.QC
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandAttribute : Attribute
    {
        public readonly string Alias;

        public CommandAttribute() : this("") { }

        public CommandAttribute(string aliasOverride) { Alias = aliasOverride; }
    }

    public class QuantumTheme : ScriptableObject
    {
        public Color CommandLogColor = new Color(0f, 1f, 1f);
        public Color ErrorColor = new Color(1f, 0f, 0f);
        public Color SuccessColor = new Color(0f, 1f, 0f);
    }

    /// <summary>A store of reusable objects: GetObject hands one out (new when empty), Release takes it back.</summary>
    public class Pool<T> where T : class, new()
    {
        private readonly Stack<T> _objs = new Stack<T>();

        public T GetObject()
        {
            return _objs.Count > 0 ? _objs.Pop() : new T();
        }

        public void Release(T obj)
        {
            _objs.Push(obj);
        }
    }

    public class QuantumConsole : MonoBehaviour
    {
        private static List<KeyValuePair<string, MethodInfo>> _commands;
        private static int _assemblyCount;

        [SerializeField] private QuantumTheme _theme;

        public static QuantumConsole Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public QuantumTheme GetTheme()
        {
            return _theme;
        }

        /// <summary>Every static [Command] method of the loaded assemblies, under its alias or else its method name.</summary>
        private static List<KeyValuePair<string, MethodInfo>> Commands()
        {
            if (_commands == null)
            {
                // The engine has every script assembly loaded; .NET loads them on first use.
                foreach (string file in System.IO.Directory.GetFiles(AppContext.BaseDirectory, "Game.dll"))
                {
                    Assembly.LoadFrom(file);
                }
            }
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (_commands != null && assemblies.Length == _assemblyCount)
            {
                return _commands;
            }
            _assemblyCount = assemblies.Length;
            _commands = new List<KeyValuePair<string, MethodInfo>>();
            string stubs = typeof(CommandAttribute).Assembly.GetName().Name;
            foreach (Assembly assembly in assemblies)
            {
                // Only assemblies built against this one can hold commands (others may not even load their attributes).
                if (!Array.Exists(assembly.GetReferencedAssemblies(), a => a.Name == stubs))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type type in types)
                {
                    if (type == null)
                    {
                        continue;
                    }
                    foreach (MethodInfo method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        foreach (CommandAttribute command in method.GetCustomAttributes<CommandAttribute>())
                        {
                            _commands.Add(new KeyValuePair<string, MethodInfo>(string.IsNullOrEmpty(command.Alias) ? method.Name : command.Alias, method));
                        }
                    }
                }
            }
            return _commands;
        }

        /// <summary>
        /// Runs a typed line: "name arg1 arg2 ..." ("quoted text" is one argument). Returns the command's result as text,
        /// "" for a void command, or an error text for an unknown name, a wrong argument count or a bad argument.
        /// </summary>
        public string InvokeCommand(string command)
        {
            var parts = new List<string>();
            foreach (Match match in Regex.Matches(command, "\"([^\"]*)\"|(\\S+)"))
            {
                parts.Add(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value);
            }
            if (parts.Count == 0)
            {
                return "";
            }
            string name = parts[0];
            int argCount = parts.Count - 1;
            bool known = false;
            foreach (var entry in Commands())
            {
                if (entry.Key != name)
                {
                    continue;
                }
                known = true;
                ParameterInfo[] parameters = entry.Value.GetParameters();
                if (argCount > parameters.Length || (argCount < parameters.Length && !parameters[argCount].IsOptional))
                {
                    continue;
                }
                var args = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (i >= argCount)
                    {
                        args[i] = parameters[i].DefaultValue;
                        continue;
                    }
                    try
                    {
                        args[i] = Parse(parts[i + 1], parameters[i].ParameterType);
                    }
                    catch (Exception)
                    {
                        return "Cannot parse '" + parts[i + 1] + "' to the type " + parameters[i].ParameterType.Name + ".";
                    }
                }
                try
                {
                    object result = entry.Value.Invoke(null, args);
                    return result == null ? "" : result.ToString();
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogError(e.InnerException);
                    return e.InnerException.Message;
                }
            }
            return known ? "No overload of '" + name + "' takes " + argCount + " arguments." : "unknown command: " + name;
        }

        private static object Parse(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value, true);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

namespace QFSW.QC.Utilities
{
    public static class ColorExtensions
    {
        /// <summary>Wraps the text in a rich-text colour tag: &lt;color=#RRGGBB&gt;text&lt;/color&gt;.</summary>
        public static string ColorText(this string text, Color color)
        {
            return "<color=#" + Hex(color.r) + Hex(color.g) + Hex(color.b) + ">" + text + "</color>";
        }

        private static string Hex(float channel)
        {
            return ((int)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f)).ToString("X2");
        }
    }
}
