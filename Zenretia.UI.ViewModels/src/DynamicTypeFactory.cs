using System;
using System.Collections;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;

internal sealed class DynamicTypeFactory {
    private ModuleBuilder moduleBuilder;
    private Hashtable typeCache;
    public Module DynamicModule;
    public DynamicTypeFactory() {
        typeCache = new Hashtable();
        string uid = Guid.NewGuid().ToString();
        AssemblyName aname = new AssemblyName(uid);
        aname.Version = new Version(1, 0, 0, 0);
        Type[] atypes = new Type[] { typeof(AssemblyName), typeof(AssemblyBuilderAccess) };

        MethodInfo met = typeof(AssemblyBuilder).GetMethod("DefineDynamicAssembly", atypes);
        AssemblyBuilder ab = met == null
            ? (AssemblyBuilder) typeof(AppDomain).GetMethod("DefineDynamicAssembly", atypes)
                .Invoke(AppDomain.CurrentDomain, new object[] { aname, AssemblyBuilderAccess.Run })
            : (AssemblyBuilder) met.Invoke(null, new object[] { aname, AssemblyBuilderAccess.Run });

        moduleBuilder = ab.DefineDynamicModule(uid);
        Module[] mods = moduleBuilder.Assembly.GetModules();
        DynamicModule = mods[0];
    }
     
    internal Type GetOrCreateType(ReflectedMember a, DynamicMethodFactory dparams) {
        if (a.signature == null)
            a.signature = BuildSignature(dparams.beq, dparams.ber);
        Type result = (Type) typeCache[a.signature];
        if (result != null)
            return result;
        result = DefineDelegateType(a.signature, dparams.beq, dparams.ber);
        typeCache[a.signature] = result;
        return result;
    }

    internal object CreateClosureInstance(DynamicMethod dm, Type @delegate) {
        Guid guid = Guid.NewGuid();
        string uid = guid.ToString();
        TypeBuilder tidg = moduleBuilder.DefineType(uid,
            TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.AutoClass, typeof(object));
        Type dmdt = typeof(DynamicMethod);
        Type dtdt = typeof(Type);
        FieldBuilder fbdm = tidg.DefineField(uid.Substring(0, 4), dmdt, FieldAttributes.Private);
        FieldBuilder fben = tidg.DefineField(uid.Substring(4, 4), dtdt, FieldAttributes.Private);

        ConstructorInfo ciobj = typeof(object).GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
            new Type[0], null);
        ConstructorBuilder cbgc = tidg.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig,
            CallingConventions.Standard, new Type[] { typeof(DynamicMethod), typeof(Type) });
        ILGenerator ilggc = cbgc.GetILGenerator();
        ilggc.Emit(OpCodes.Ldarg_0);
        ilggc.Emit(OpCodes.Call, ciobj);
        ilggc.Emit(OpCodes.Ldarg_0);
        ilggc.Emit(OpCodes.Ldarg_1);
        ilggc.Emit(OpCodes.Stfld, fbdm);
        ilggc.Emit(OpCodes.Ldarg_0);
        ilggc.Emit(OpCodes.Ldarg_2);
        ilggc.Emit(OpCodes.Stfld, fben);
        ilggc.Emit(OpCodes.Ret);

        MethodInfo miCD = typeof(DynamicMethod).GetMethod("CreateDelegate", BindingFlags.Instance |
            BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(Type), typeof(object) }, null);
        MethodBuilder upm = tidg.DefineMethod(dm.Name, MethodAttributes.Public |
            MethodAttributes.HideBySig, typeof(Delegate), new Type[] { typeof(object) });
        ILGenerator il_upm = upm.GetILGenerator();
        il_upm.Emit(OpCodes.Ldarg_0);
        il_upm.Emit(OpCodes.Ldfld, fbdm);
        il_upm.Emit(OpCodes.Ldarg_0);
        il_upm.Emit(OpCodes.Ldfld, fben);
        il_upm.Emit(OpCodes.Ldarg_1);
        il_upm.Emit(OpCodes.Callvirt, miCD);
        il_upm.Emit(OpCodes.Ret);

        return Activator.CreateInstance(tidg.CreateType(), new object[] { dm, @delegate });
    }

    private Type DefineDelegateType(string uid, Type tResult,  Type[] tParams) {
        TypeBuilder tbmd = moduleBuilder.DefineType(uid, TypeAttributes.Public | TypeAttributes.Sealed |
            TypeAttributes.AutoClass, typeof(System.MulticastDelegate));
        tbmd.DefineConstructor(MethodAttributes.Public | MethodAttributes.HideBySig |
            MethodAttributes.RTSpecialName, CallingConventions.Standard, new Type[] { typeof(object), typeof(IntPtr) })
            .SetImplementationFlags(MethodImplAttributes.Runtime);
        tbmd.DefineMethod("Invoke", MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig |
            MethodAttributes.NewSlot, tResult, tParams).SetImplementationFlags(MethodImplAttributes.Runtime);
        return tbmd.CreateType();
    }

    private static string BuildSignature(Type tResult, Type[] tParams) {
        if (tParams.Length == 0) {
            return (tResult == null ? "@" : tResult.FullName + "@");
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(tResult.FullName);
        sb.Append("@");
        Type[] ap = tParams;
        for (int i = 0; i < ap.Length; ++i) {
            Type dtp = ap[i];
            sb.Append(dtp.FullName);
        }
        return sb.ToString();
    }
}
