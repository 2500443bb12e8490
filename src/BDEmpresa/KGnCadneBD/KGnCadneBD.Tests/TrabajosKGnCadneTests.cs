/*
 * Runs each KGnCadne operation once against a freshly hosted server and checks the answer the stub
 * server builds from its input, mostly an echo of the array sent. Tests that need a session call
 * Login first. Later calls in the same test share that session, so params stored by AS_GetRecords
 * can be read back by AS_GetParams.
 */
using System;
using System.Runtime.InteropServices;
using Midas;
using Xunit;

namespace KGnCadneBD.Tests
{
    // Un trabajo de KGnCadne por prueba, por KactusDiscovery y net.tcp hasta el servidor
    public class TrabajosKGnCadneTests : PruebaKGnCadne
    {
        /// <summary>
        /// Uses port 8091, separate from ReglasKGnCadneTests, so the two classes can run at the
        /// same time.
        /// </summary>
        public TrabajosKGnCadneTests() : base(8091)
        {
        }

        [Fact]
        public void ProgramLogin_IniciaSesionORechazaUsuarioVacio()
        {
            object dataOut;
            string txtError;

            // An empty user is refused with code 1 and no session starts; "ana" then succeeds and
            // comes back as the only element of dataOut.
            Assert.Equal(1, Login("", out dataOut, out txtError));
            Assert.Equal("Falta el usuario", txtError);

            Assert.Equal(0, Login("ana", out dataOut, out txtError));
            Assert.Equal(new object[] { "ana" }, (object[])dataOut);
        }

        [Fact]
        public void AS_GetRecords_GuardaProveedoresYParametros()
        {
            Login();
            IAppServer appServer = kgnCadne;
            int recsOut;
            object parametros = new object[] { "a", "b" };
            object ownerData = "dueño";

            Assert.Equal("dspEmpleados|select|a|b", appServer.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, "select", ref parametros, ref ownerData));
            Assert.Equal(2, recsOut);
            Assert.Equal("dueño", ownerData);

            // Only one provider was used, so the comma-joined list holds just "dspEmpleados".
            Assert.Equal("dspEmpleados", appServer.AS_GetProviderNames());
            // Reads back the params that the AS_GetRecords call above stored under this provider
            // in the same session.
            Assert.Equal("a|b", appServer.AS_GetParams("dspEmpleados", ref ownerData));
        }

        [Fact]
        public void AS_RowRequestYAS_DataRequest()
        {
            Login();
            IAppServer appServer = kgnCadne;
            object ownerData = null;

            Assert.Equal("fila", appServer.AS_RowRequest("dspEmpleados", "fila", 1, ref ownerData));
            Assert.Equal("x|y", appServer.AS_DataRequest("dspEmpleados", new object[] { "x", "y" }));
        }

        [Fact]
        public void AS_ApplyUpdatesYAS_Execute()
        {
            Login();
            IAppServer appServer = kgnCadne;
            int errorCount;
            object ownerData = "dueño";
            object parametros = "p";

            // The server answers null, which the test expects to reach the Delphi side as DBNull.
            Assert.Equal(DBNull.Value, appServer.AS_ApplyUpdates("dspEmpleados", "delta", 0, out errorCount, ref ownerData));
            Assert.Equal(0, errorCount);
            Assert.Equal("dueño", ownerData);

            // Returns nothing; the test only needs the call not to throw.
            appServer.AS_Execute("dspEmpleados", "delete", ref parametros, ref ownerData);
        }

        [Fact]
        public void BuscarFechaServidor()
        {
            Login();
            // The server and the test run on one machine, so a one-minute window on either side of
            // the local clock is enough.
            Assert.InRange(kgnCadne.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void Generic()
        {
            Login();
            object dataOut;
            Assert.Equal(0, kgnCadne.Generic(new object[] { "g" }, out dataOut));
            Assert.Equal(new object[] { "g" }, (object[])dataOut);
        }

        [Fact]
        public void BuscarPathProgramaArregloYActualizarSalidas()
        {
            Login();
            object dataOut;
            kgnCadne.BuscarPathProgramaArreglo(new object[] { "NMLIQUID" }, "", "A", "ana", out dataOut);
            Assert.Equal(new object[] { "NMLIQUID" }, (object[])dataOut);
            kgnCadne.ActualizarSalidas("NMLIQUID");
        }

        [Fact]
        public void AsignaEmpresa()
        {
            Login();
            kgnCadne.AsignaEmpresa(new object[] { 420 });
        }

        [Fact]
        public void GenerarRMT()
        {
            Login();
            // The server returns the element count, 3 here.
            Assert.Equal(3, kgnCadne.GenerarRMT(new object[] { 1, 2, 3 }));
        }

        [Fact]
        public void EjecutarSQL()
        {
            Login();
            object dataOut;
            string error;
            Assert.Equal(0, kgnCadne.EjecutarSQL(new object[] { "select 1" }, out dataOut, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])dataOut);
            Assert.Equal("", error);
        }

        [Fact]
        public void ProcesarYProgreso()
        {
            Login();
            object dataOut;
            string error;
            Assert.Equal(0, kgnCadne.Procesar(new object[] { "proceso" }, out dataOut, out error));
            Assert.Equal(new object[] { "proceso" }, (object[])dataOut);
            Assert.Equal(0, kgnCadne.Progreso(new object[] { 50 }, out dataOut, out error));
            Assert.Equal(new object[] { 50 }, (object[])dataOut);
        }

        [Fact]
        public void Dispose_CierraElCanal()
        {
            Login();
            kgnCadne.Dispose();
            // After Dispose the channel is closed, so calls fail. The base Dispose then disposes
            // kgnCadne a second time, which must not throw for this test to pass.
            Assert.Throws<COMException>(() => kgnCadne.BuscarFechaServidor());
        }
    }
}
