// The desktop client's part: creates KBiIxtetix, signs in and makes two calls.
// Arguments: address, service name, user, password, SQL.
using System;
using KBiIxtetixBD;

class Program
{
    static void Main(string[] args)
    {
        var servidor = new KBiIxtetix();
        servidor.Set_Appserver(args[0], args[1]);
        object datos;
        string error;
        int r = servidor.ProgramLogin(new object[] { args[2], args[3] }, out datos, out error);
        Console.WriteLine("ProgramLogin: " + r + " " + error);
        if (r == 0)
        {
            Console.WriteLine("BuscarFechaServidor: " + servidor.BuscarFechaServidor());
            r = servidor.EjecutarSQL(new object[] { args[4] }, out datos, out error);
            Console.WriteLine("EjecutarSQL: " + r + " [" + string.Join(", ", (object[])datos) + "] " + error);
        }
        servidor.Dispose();
    }
}
