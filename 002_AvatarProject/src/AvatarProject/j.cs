namespace AvatarProject
{
    /// <summary>
    /// An argument tuple that CallNative sends to the host as one JSON object; the fields are
    /// written in order (p1 ... p6).
    /// </summary>
    public class j<T1, T2, T3, T4, T5, T6>
    {
        public T1 p1;
        public T2 p2;
        public T3 p3;
        public T4 p4;
        public T5 p5;
        public T6 p6;

        public j(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6)
        {
            p1 = a1;
            p2 = a2;
            p3 = a3;
            p4 = a4;
            p5 = a5;
            p6 = a6;
        }
    }
}
