/*
 * Hosts the test server on a port chosen by each subclass, writes a discovery file pointing at it
 * and sets KGnCadne to use that file. Each test therefore reaches the server the way a real client
 * does. xUnit builds a new instance per test, so the host, the temporary file and KGnCadne are
 * created and torn down around every test. ReiniciarHost lets a test drop every open session
 * partway through.
 */
using System;
using System.IO;
using System.ServiceModel;
using KGnCadneBD.ServiceReference;
using KGnCadneWCF;
using Xunit;

namespace KGnCadneBD.Tests
{
    // Hospeda el servicio en un puerto propio y usa KGnCadne como lo hace el cliente Delphi
    public abstract class PruebaKGnCadne : IDisposable
    {
        protected string repositorio = Path.GetTempFileName();
        protected KGnCadne kgnCadne = new KGnCadne();
        private string direccion;
        private ServiceHost host;

        protected PruebaKGnCadne(int puerto)
        {
            direccion = "net.tcp://localhost:" + puerto + "/KGnCadneWCF";
            // Nombre must match the name passed to Set_Appserver below, and Direccion must match
            // the host endpoint.
            File.WriteAllText(repositorio, "<KactusDiscovery><Servicio Nombre=\"KGnCadneWCF\" Direccion=\"" + direccion + "\" /></KactusDiscovery>");
            AbrirHost();
            kgnCadne.Set_Appserver(repositorio, "KGnCadneWCF");
        }

        private void AbrirHost()
        {
            host = new ServiceHost(typeof(Servicio));
            host.AddServiceEndpoint(typeof(IKGnCadneWCF), new NetTcpBinding(SecurityMode.None), direccion);
            host.Open();
        }

        protected void ReiniciarHost()
        {
            // Abort drops every session at once, so the new host has no logged-in user.
            host.Abort();
            AbrirHost();
        }

        protected int Login(string usuario, out object dataOut, out string txtError)
        {
            return kgnCadne.ProgramLogin(new object[] { usuario }, out dataOut, out txtError);
        }

        protected void Login()
        {
            object dataOut;
            string txtError;
            Assert.Equal(0, Login("ana", out dataOut, out txtError));
        }

        public void Dispose()
        {
            kgnCadne.Dispose();
            host.Abort();
            File.Delete(repositorio);
        }
    }
}
