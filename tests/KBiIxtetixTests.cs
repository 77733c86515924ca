/*
 * Runs the KBiIxtetix client against the AppServer stub hosted in the same process over net.tcp,
 * with a fresh host for each test because xUnit builds a new instance per test and Dispose aborts
 * it. Every test signs in through Ingresar first, since the stub keeps the user and the company
 * per session. Reiniciar drops those sessions to test the client's reaction to a lost session:
 * EjecutarSQL and AS_GetRecords are expected to sign in again, while AS_ApplyUpdates and Generic
 * report expired inactivity. Stub faults are expected to reach the caller as COMException.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text.RegularExpressions;
using KBiIxtetixBD;
using Xunit;

public class KBiIxtetixTests : IDisposable
{
    const string Direccion = "net.tcp://127.0.0.1:18523";
    const string Servicio = "KBiIxtetixWCF";
    /// <summary>
    /// Opened in the field initializer, so every test starts with a listening host on the same
    /// port; Dispose must free it before the next test opens it again.
    /// </summary>
    ServiceHost host = AppServer.Program.Abrir(Direccion + "/" + Servicio);
    readonly KBiIxtetix servidor = new KBiIxtetix();

    public void Dispose()
    {
        // Abort ends the host at once, without waiting for open client sessions to close.
        host.Abort();
    }

    /// <summary>
    /// The stub ignores the password, so the fixed "clave" is enough; the address is set again
    /// before each login.
    /// </summary>
    int Ingresar(string usuario, out object datos, out string error)
    {
        servidor.Set_Appserver(Direccion, Servicio);
        return servidor.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
    }

    /// <summary>
    /// The new host has no sessions, so the client's session is lost, but packets saved through
    /// AS_ApplyUpdates survive because the stub keeps them in a static dictionary shared by all
    /// hosts and tests.
    /// </summary>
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
        // The stub answers a login with a one-element array holding the user.
        Assert.Equal(new object[] { "ana" }, (object[])datos);

        Assert.Equal(1, Ingresar("", out datos, out error));
        Assert.Equal("Usuario no valido: ingrese un usuario", error);
    }

    [Fact]
    public void Provider_data_is_saved_listed_and_read_back()
    {
        object datos, owner = null, parametros = DBNull.Value;
        string error;
        int errores, registros;
        var paquete = new byte[] { 1, 2, 3 };
        Ingresar("ana", out datos, out error);

        // The stub returns null here, and the client is expected to turn it into DBNull.Value.
        Assert.Equal(DBNull.Value, servidor.AS_ApplyUpdates("EMPLEADOS", paquete, -1, out errores, ref owner));
        // Contains rather than equality, because providers saved by other tests stay in the static
        // dictionary.
        Assert.Contains("EMPLEADOS", ((string)servidor.AS_GetProviderNames()).Split(','));
        Assert.Equal(paquete, servidor.AS_GetRecords("EMPLEADOS", -1, out registros, 0, null, ref parametros, ref owner));
        Assert.Equal("", parametros);

        Reiniciar();
        var e = Assert.Throws<COMException>(() => servidor.AS_ApplyUpdates("EMPLEADOS", paquete, -1, out errores, ref owner));
        Assert.EndsWith("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente", e.Message);
    }

    [Fact]
    public void Other_provider_reads_return_the_kept_packet()
    {
        object datos, owner = null;
        string error;
        int errores;
        var paquete = new byte[] { 4, 5 };
        Ingresar("ana", out datos, out error);
        servidor.AS_ApplyUpdates("CARGOS", paquete, -1, out errores, ref owner);

        Assert.Equal(paquete, servidor.AS_GetParams("CARGOS", ref owner));
        Assert.Equal(paquete, servidor.AS_RowRequest("CARGOS", new byte[] { 9 }, 1, ref owner));
        // The stub takes an object array as Data, so DBNull.Value is expected to be converted by
        // the client on the way.
        Assert.Equal(paquete, servidor.AS_DataRequest("CARGOS", DBNull.Value));
    }

    [Fact]
    public void Server_calls_are_forwarded()
    {
        object datos;
        string error;
        Ingresar("ana", out datos, out error);

        // The stub echoes its input and returns its length, so a result of 1 with {""} shows that
        // DBNull.Value is expected to be sent as a one-element array holding an empty string.
        Assert.Equal(1, servidor.Generic(DBNull.Value, out datos));
        Assert.Equal(new object[] { "" }, (object[])datos);
        Assert.Equal(2, servidor.GenerarRMT(new object[] { "a", "b" }));
        servidor.BuscarPathProgramaArreglo(new object[] { "NOM01", "NOM02" }, "?e=1", "A", "ana", out datos);
        // The stub appends the parameters to each entry: "NOM01" + "?e=1" gives "NOM01?e=1".
        Assert.Equal(new object[] { "NOM01?e=1", "NOM02?e=1" }, (object[])datos);
        servidor.ActualizarSalidas("NOM01");
        // A one-minute margin either way, since server and test read the same clock.
        Assert.InRange(servidor.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
    }

    [Fact]
    public void EjecutarSQL_answers_with_user_company_and_sql_and_refuses_empty_sql()
    {
        object datos;
        string error;
        Ingresar("ana", out datos, out error);
        servidor.AsignaEmpresa(new object[] { "EMP01" });

        Assert.Equal(0, servidor.EjecutarSQL(new object[] { "SELECT 1" }, out datos, out error));
        Assert.Equal(new object[] { "ana", "EMP01", "SELECT 1" }, (object[])datos);
        Assert.Equal(1, servidor.EjecutarSQL(new object[] { "" }, out datos, out error));
        Assert.Equal("Sentencia SQL vacia", error);
    }

    [Fact]
    public void A_call_after_Dispose_fails_with_COMException()
    {
        object datos;
        string error;
        Ingresar("ana", out datos, out error);
        servidor.Dispose();

        Assert.Throws<COMException>(() => servidor.BuscarFechaServidor());
    }

    [Fact]
    public void Server_faults_reach_the_client_with_only_their_message()
    {
        object datos, owner = null, parametros = "";
        string error;
        int registros;
        Ingresar("ana", out datos, out error);

        var e = Assert.Throws<COMException>(() => servidor.AS_Execute("NADA", "", ref parametros, ref owner));
        Assert.Equal("No hay datos guardados para el proveedor 'NADA'", e.Message);
        e = Assert.Throws<COMException>(() => servidor.AS_GetRecords("NADA", -1, out registros, 0, "", ref parametros, ref owner));
        Assert.Equal("No hay datos guardados para el proveedor 'NADA'", e.Message);
        e = Assert.Throws<COMException>(() => servidor.ActualizarSalidas(""));
        Assert.Equal("Codigo de programa vacio", e.Message);
    }

    [Fact]
    public void EjecutarSQL_and_AS_GetRecords_reconnect_with_a_new_login()
    {
        object datos, owner = null, parametros = DBNull.Value;
        string error;
        int errores, registros;
        var paquete = new byte[] { 7 };
        Ingresar("ana", out datos, out error);
        servidor.AsignaEmpresa(new object[] { "EMP01" });
        servidor.AS_ApplyUpdates("AREAS", paquete, -1, out errores, ref owner);

        Reiniciar();
        Assert.Equal(0, servidor.EjecutarSQL(new object[] { "SELECT 2" }, out datos, out error));
        // The new session came from the client's automatic login as "ana", but AsignaEmpresa was
        // never repeated on it, so the company slot comes back null.
        Assert.Equal(new object[] { "ana", null, "SELECT 2" }, (object[])datos);

        Reiniciar();
        // A second restart, so the reconnect is checked for AS_GetRecords on its own; the packet
        // is still there because the stub's store is static.
        Assert.Equal(paquete, servidor.AS_GetRecords("AREAS", -1, out registros, 0, null, ref parametros, ref owner));
    }

    [Fact]
    public void Generic_does_not_reconnect_and_reports_expired_inactivity()
    {
        object datos;
        string error;
        Ingresar("ana", out datos, out error);

        Reiniciar();
        var e = Assert.Throws<COMException>(() => servidor.Generic(new object[] { "x" }, out datos));
        // The pattern expects an exception type name, word characters and dots ending in
        // "Exception", directly followed by the inactivity text.
        Assert.Matches("^[\\w.]+Exception" + Regex.Escape("El tiempo de inactividad ha sido superado, por favor ingrese nuevamente") + "$", e.Message);
    }

    [Fact]
    public void A_refused_login_stops_the_reconnect()
    {
        object datos;
        string error;
        Ingresar("", out datos, out error);

        Reiniciar();
        var e = Assert.Throws<COMException>(() => servidor.EjecutarSQL(new object[] { "SELECT 3" }, out datos, out error));
        // The reconnect signs in again with the refused empty user, so the stub's login error is
        // expected to come back as the exception message.
        Assert.Equal("Usuario no valido: ingrese un usuario", e.Message);
    }
}
