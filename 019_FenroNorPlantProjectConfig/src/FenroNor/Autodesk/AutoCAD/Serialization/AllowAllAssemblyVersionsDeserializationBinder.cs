/*
 * Serialization binder that resolves each deserialized type against the currently executing
 * assembly, whatever assembly name and version were recorded in the stream.
 */
using FenroNor.PlantProjectConfig;
using FenroNor.PlantToolLogger;
using FenroNor.PlantToolsCommon;
using log4net;
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace FenroNor.PlantProjectConfig.Serialization
{
    internal sealed class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
    {
        private static ILog Log => LogHelper.Log();
        public override Type BindToType(string assemblyName, string typeName)
        {
            string executingAssemblyName = Assembly.GetExecutingAssembly().FullName;

            Regex regex = new Regex("PelberaPlantExpressTools.+?]");
            // When the type name embeds an assembly reference matching the pattern, such as a
            // generic argument, that reference up to its closing bracket is replaced by this
            // assembly's full name and assemblyName is kept. Otherwise the outer assembly name is
            // replaced. Type.GetType returns null if the result still cannot be resolved.
            if (regex.Match(typeName).Success)
            {
                typeName = regex.Replace(typeName, executingAssemblyName + "]");
            }
            else
            {
                assemblyName = executingAssemblyName;
            }  

            return Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));
        }
    }
}
