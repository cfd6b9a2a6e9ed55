using System.Collections.Generic;
using System.ServiceModel.Description;

namespace KactusDiscovery
{
    /// <summary>
    /// Crea el canal net.tcp hacia el servidor de negocio en net.tcp://IP:Puerto/KNmCoftoWCF.
    /// </summary>
    public class ServiceWrapper<T>
    {
        /// <summary>
        /// Canal del contrato; también es un IClientChannel.
        /// </summary>
        public T Channel { get; private set; }

        public ServiceWrapper(string pStIP, string pStPuerto)
        {
            System.ServiceModel.ChannelFactory<T> objFactory = new System.ServiceModel.ChannelFactory<T>(
                new System.ServiceModel.NetTcpBinding(System.ServiceModel.SecurityMode.None),
                new System.ServiceModel.EndpointAddress("net.tcp://" + pStIP + ":" + pStPuerto + "/KNmCoftoWCF"));
            TiposConocidosBehavior.Aplicar(objFactory.Endpoint.Contract);
            Channel = objFactory.CreateChannel();
        }
    }

    /// <summary>
    /// Serializador que conoce object[] en cada operación: Mono ignora [ServiceKnownType] en
    /// los métodos síncronos, y sin él un object[] dentro de un parámetro object no viaja.
    /// </summary>
    public class TiposConocidosBehavior : DataContractSerializerOperationBehavior
    {
        public TiposConocidosBehavior(OperationDescription objOperacion) : base(objOperacion)
        {
        }

        public override System.Runtime.Serialization.XmlObjectSerializer CreateSerializer(System.Type type, string name, string ns, IList<System.Type> knownTypes)
        {
            List<System.Type> objTipos = new List<System.Type>(knownTypes);
            objTipos.Add(typeof(object[]));
            return new System.Runtime.Serialization.DataContractSerializer(type, name, ns, objTipos);
        }

        /// <summary>
        /// Pone este comportamiento en lugar del de serialización por defecto en cada operación del contrato.
        /// </summary>
        public static void Aplicar(ContractDescription objContrato)
        {
            foreach (OperationDescription objOperacion in objContrato.Operations)
            {
                objOperacion.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                objOperacion.Behaviors.Add(new TiposConocidosBehavior(objOperacion));
            }
        }
    }
}
