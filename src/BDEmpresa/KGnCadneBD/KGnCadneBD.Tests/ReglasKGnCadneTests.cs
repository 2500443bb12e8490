/*
 * Checks how KGnCadne converts Delphi-style arguments and server faults, and how each call behaves
 * after the host restarts under an open session. The expected strings come from the stub server,
 * whose AS_GetRecords answers provider, command and params joined by "|", with RecsOut set to the
 * number of params.
 */
using System;
using System.Runtime.InteropServices;
using Midas;
using Xunit;

namespace KGnCadneBD.Tests
{
    // Reglas y caminos de error de BD.cs y ServiceWrapper
    public class ReglasKGnCadneTests : PruebaKGnCadne
    {
        /// <summary>
        /// Uses port 8092, unlike the other test class, so xUnit can run both classes in parallel
        /// without a clash.
        /// </summary>
        public ReglasKGnCadneTests() : base(8092)
        {
        }

        [Fact]
        public void AS_GetRecords_EnviaUnParametroComoArregloYDBNullComoVacio()
        {
            Login();
            IAppServer appServer = kgnCadne;
            int recsOut;
            object ownerData = null;
            object parametros = "x";

            // A single "x" gives RecsOut 1, so it is expected to travel as a one-element array;
            // afterwards the caller's parametros should read "".
            Assert.Equal("dsp|select|x", appServer.AS_GetRecords("dsp", -1, out recsOut, 0, "select", ref parametros, ref ownerData));
            Assert.Equal(1, recsOut);
            Assert.Equal("", parametros);

            parametros = DBNull.Value;
            // DBNull still gives RecsOut 1 with an empty tail, which means one element whose text
            // is empty.
            Assert.Equal("dsp|select|", appServer.AS_GetRecords("dsp", -1, out recsOut, 0, "select", ref parametros, ref ownerData));
            Assert.Equal(1, recsOut);
        }

        [Fact]
        public void AS_DataRequestYGeneric_EnvianDBNullComoArregloVacio()
        {
            Login();
            IAppServer appServer = kgnCadne;
            object dataOut;

            Assert.Equal("", appServer.AS_DataRequest("dsp", DBNull.Value));
            Assert.Equal(0, kgnCadne.Generic(DBNull.Value, out dataOut));
            Assert.Equal(new object[] { "" }, (object[])dataOut);
        }

        [Fact]
        public void FallaDelServidor_LlegaComoCOMExceptionConSuRazon()
        {
            // This test does not log in, so the server refuses with "Sesión no iniciada"; the
            // fault should arrive as a COMException with the same text.
            COMException ex = Assert.Throws<COMException>(() => kgnCadne.BuscarFechaServidor());
            Assert.Equal("Sesión no iniciada", ex.Message);
        }

        [Fact]
        public void Reconexion_AS_GetRecordsAbreCanalNuevoEIniciaSesion()
        {
            Login();
            // The restarted host has no session, so this passes only if KGnCadne opens a new
            // channel and logs in again by itself.
            ReiniciarHost();
            IAppServer appServer = kgnCadne;
            int recsOut;
            object ownerData = null;
            object parametros = "x";

            Assert.Equal("dsp|select|x", appServer.AS_GetRecords("dsp", -1, out recsOut, 0, "select", ref parametros, ref ownerData));
        }

        [Fact]
        public void Reconexion_EjecutarSQLAbreCanalNuevoEIniciaSesion()
        {
            Login();
            ReiniciarHost();
            object dataOut;
            string error;

            Assert.Equal(0, kgnCadne.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])dataOut);
        }

        [Fact]
        public void Reconexion_AS_ExecuteYGenericNoReintentan()
        {
            Login();
            ReiniciarHost();
            object parametros = "";
            object ownerData = null;
            // Unlike AS_GetRecords and EjecutarSQL, these calls are expected to fail after a
            // restart; the second restart makes sure Generic also meets a dropped session.
            Assert.Throws<COMException>(() => ((IAppServer)kgnCadne).AS_Execute("dsp", "delete", ref parametros, ref ownerData));

            ReiniciarHost();
            object dataOut;
            Assert.Throws<COMException>(() => kgnCadne.Generic(new object[] { "g" }, out dataOut));
        }

        [Fact]
        public void ProgramLogin_ConexionPerdidaDevuelveCeroYElError()
        {
            Login();
            ReiniciarHost();
            object dataOut;
            string txtError;

            // Expects code 0 even though the call also returns an error text.
            Assert.Equal(0, Login("ana", out dataOut, out txtError));
            Assert.NotEmpty(txtError);
        }

        [Fact]
        public void Set_Appserver_ServicioQueNoEstaEnElRepositorio()
        {
            // The lookup's message must name the missing service; ThrowsAny accepts any exception
            // type.
            Exception ex = Assert.ThrowsAny<Exception>(() => kgnCadne.Set_Appserver(repositorio, "KGnNoExiste"));
            Assert.Contains("KGnNoExiste", ex.Message);
        }
    }
}
