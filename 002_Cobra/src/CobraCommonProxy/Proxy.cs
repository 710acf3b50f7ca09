using System;
using System.Reflection;
using System.Runtime.Remoting;

namespace Cobra.CobraCommonProxy
{
    /// <summary> 
    /// Used to perform operations in another application domain. 
    /// </summary> 
    /// <remarks> 
    /// Marshal By Reference is used so that specified type is marshaled by reference, not value. For more info see.NET
    /// </remarks> 
    class Proxy : MarshalByRefObject
    {            

        //Loads the assembly from AssemblyPath.
        public Assembly GetAssemblyFrom(String AssemblyPath) 
        {             
            // Any load failure returns null, so the resolver can fall back to the next source.
            try
            {
                return Assembly.LoadFrom(AssemblyPath); 
            }
            catch (Exception)
            {
            }
            return null;
        }

        //loads the assembly.
        public Assembly GetAssembly(string assemblyName)
        {
            try
            {
                // Takes a display name, not a path. Inside AssemblyResolve this call can raise the
                // event again.
                return Assembly.Load(assemblyName);
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
} 
