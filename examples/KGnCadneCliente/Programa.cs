// Hace la parte del cliente Delphi MIDAS: carga KGnCadne, busca el servidor, inicia sesión,
// pide la fecha del servidor y unos registros.
// Uso: KGnCadneCliente <repositorio> <servicio> <usuario> <CommandText>
using System;
using KGnCadneBD;
using Midas;

namespace KGnCadneCliente
{
    class Programa
    {
        static void Main(string[] args)
        {
            KGnCadne kgnCadne = new KGnCadne();
            // Both Set_Appserver and ProgramLogin need their arguments in this order: repository,
            // service, user, CommandText. Fewer than four arguments throws
            // IndexOutOfRangeException.
            kgnCadne.Set_Appserver(args[0], args[1]);

            object dataOut;
            string txtError;
            int codigo = kgnCadne.ProgramLogin(new object[] { args[2] }, out dataOut, out txtError);
            // When dataOut is an array, its items are joined so that the contents print instead of
            // the type name.
            Console.WriteLine("ProgramLogin: " + codigo + " [" + (dataOut is object[] ? string.Join(", ", (object[])dataOut) : dataOut) + "] " + txtError);

            // A lost connection also returns 0, with txtError filled in, so 0 alone does not prove
            // a session.
            if (codigo == 0)
            {
                Console.WriteLine("BuscarFechaServidor: " + kgnCadne.BuscarFechaServidor());

                IAppServer appServer = kgnCadne;
                int recsOut;
                // The tests expect DBNull to count as one empty parameter.
                object parametros = DBNull.Value;
                object ownerData = null;
                object registros = appServer.AS_GetRecords("dspEmpleados", -1, out recsOut, 0, args[3], ref parametros, ref ownerData);
                Console.WriteLine("AS_GetRecords: " + registros + " (" + recsOut + ")");
            }

            kgnCadne.Dispose();
        }
    }
}
