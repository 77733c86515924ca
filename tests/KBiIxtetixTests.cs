using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KBiIxtetixBD;
using Xunit;

public class KBiIxtetixTests : IDisposable
{
    const string Direccion = "net.tcp://127.0.0.1:18523";
    const string Servicio = "KBiIxtetixWCF";
    ServiceHost host = AppServer.Program.Abrir(Direccion + "/" + Servicio);
    readonly KBiIxtetix servidor = new KBiIxtetix();

    public void Dispose()
    {
        host.Abort();
    }

    int Ingresar(string usuario, out object datos, out string error)
    {
        servidor.Set_Appserver(Direccion, Servicio);
        return servidor.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
    }

    void Reiniciar()
    {
        host.Close();
        host = AppServer.Program.Abrir(Direccion + "/" + Servicio);
    }

    [Fact]
    public void ProgramLogin_signs_a_user_in_and_refuses_an_empty_user()
    {
        object datos;
        string error;
        Assert.Equal(0, Ingresar("ana", out datos, out error));
        Assert.Equal(new object[] { "ana" }, (object[])datos);

        Assert.Equal(1, Ingresar("", out datos, out error));
        Assert.Equal("Usuario no valido: ingrese un usuario", error);
    }
}
