namespace MyShooter
{
    struct md2_glcommand
    {
        public float s, t;
        public int index;
    };
}
