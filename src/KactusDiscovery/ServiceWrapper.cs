using System;
using System.ServiceModel;
using System.Xml.XPath;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        private T channel;

        // valueA: ruta del repositorio de configuración; valueB: nombre del servicio en él
        public ServiceWrapper(string valueA, string valueB)
        {
            XPathNavigator servicio = new XPathDocument(valueA).CreateNavigator().SelectSingleNode("/KactusDiscovery/Servicio[@Nombre='" + valueB + "']");

            if (servicio == null)
            {
                throw new ArgumentException("El servicio " + valueB + " no está en el repositorio " + valueA);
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
