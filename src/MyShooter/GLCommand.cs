using System.Collections.Generic;

namespace MyShooter
{
    // One triangle strip (type 1) or fan (type 2) of an MD2 model's GL commands.
    public class GLCommand : IGLCommand
    {
        private byte type;
        public List<md2_glcommand> packets = new List<md2_glcommand>();

        public GLCommand(byte pt)
        {
            type = pt;
        }

        public byte getType()
        {
            return type;
        }

        public void setType(byte pt)
        {
            type = pt;
        }
    }
}
