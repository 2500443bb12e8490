/*
 * Finds a service's net.tcp address by name in an XML discovery file and builds a typed WCF
 * channel to it once, in the constructor, then exposes that channel through Channel.
 */
using System;
using System.ServiceModel;
using System.Xml.XPath;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        private T channel;

        public ServiceWrapper(string pStRepositorio, string pStServicio)
        {
            // Takes the first Servicio element whose Nombre equals the name; if none matches, it
            // throws an ArgumentException naming both the service and the file.
            XPathNavigator servicio = new XPathDocument(pStRepositorio).CreateNavigator().SelectSingleNode("/KactusDiscovery/Servicio[@Nombre='" + pStServicio + "']");

            if (servicio == null)
            {
                throw new ArgumentException("El servicio " + pStServicio + " no está en el repositorio " + pStRepositorio);
            }

            string direccion = servicio.GetAttribute("Direccion", "");
            channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(direccion)).CreateChannel();
        }

        public T Channel
        {
            get
            {
                return channel;
            }
        }
    }
}
