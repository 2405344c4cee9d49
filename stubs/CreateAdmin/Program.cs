// A stand-in for ASP.NET's Web Site Administration Tool: makes the site's admin account through
// the membership and role providers of src/Web.config, the same store the site signs in with.
using System;
using System.IO;
using System.Web.Security;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: CreateAdmin USER PASSWORD");
            return 2;
        }
        string appData = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "src", "App_Data");
        AppDomain.CurrentDomain.SetData("DataDirectory", Path.GetFullPath(appData));
        if (!Roles.RoleExists("admin")) Roles.CreateRole("admin");
        MembershipCreateStatus status;
        Membership.CreateUser(args[0], args[1], args[0] + "@localhost", null, null, true, out status);
        Console.WriteLine(status);
        if (status != MembershipCreateStatus.Success) return 1;
        Roles.AddUserToRole(args[0], "admin");
        return 0;
    }
}
