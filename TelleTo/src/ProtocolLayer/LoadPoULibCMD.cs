/*
 * Payload shape for a command that carries an id and an array of library file names.
 */
namespace TelleTo.ProtocolLayer
{
    public class LoadPOULibCMD
    {
        public int ID;

        public string[] LibFileArray;
    }
}
