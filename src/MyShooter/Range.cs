namespace MyShooter
{
    // An animation of an MD2 model: the frames from start up to, not including, end.
    public class Range
    {
        private string name;
        private int start;
        private int end;

        public Range(string pname, int pstart, int pend)
        {
            name = pname;
            start = pstart;
            end = pend;
        }

        public string getName()
        {
            return name;
        }

        public int getStart()
        {
            return start;
        }

        public int getEnd()
        {
            return end;
        }
    }
}
