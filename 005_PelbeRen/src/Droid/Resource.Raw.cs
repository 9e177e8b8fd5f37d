namespace PelbeRen.Droid
{
    /// <summary>
    /// The sound resources SoundService plays (res/raw), a part of the Resource class that none of
    /// the generated Resource parts holds. Ids in the range no other resource type uses.
    /// </summary>
    public partial class Resource
    {
        public partial class Raw
        {
            public const int btn_brak = 0x7f0c0000;
            public const int btn_dodano = 0x7f0c0001;
            public const int btn_document_completed = 0x7f0c0002;
            public const int btn_error = 0x7f0c0003;
            public const int btn_lokalizacja_brakdanych = 0x7f0c0004;
            public const int btn_message = 0x7f0c0005;
            public const int btn_position_completed = 0x7f0c0006;
            public const int btn_produkt_brakdanych = 0x7f0c0007;
            public const int btn_produkt_skompletowany = 0x7f0c0008;
        }
    }
}
