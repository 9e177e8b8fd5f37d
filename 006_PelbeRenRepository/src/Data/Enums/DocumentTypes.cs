namespace PelbeRen.Data.Enums
{
    /// <summary>
    /// Kinds of stock documents. Names matter (restrictions "Bez{type}", short names on screens,
    /// names the server sends); 0 is no choice.
    /// </summary>
    public enum DocumentTypes
    {
        Unkown = 0,
        PZ, FZ, INW, WZ, FS, PW, PWP, RW, MM, MW, MP, MMW, MMP, ZK, ZD, PC, PA,
        AX, ChangePriceType, ChangingPrice, Charge, Completion, Disposal, FVwO, FwrInvP, FwrInvW, FwrPZ, FwrWZ,
        HandlowyPrzyjecie, InternalConsumption, Inventory, Inwentaryzacja, LocationTransfer, LostSales,
        Manufacturing, NK_Wycenowe_Zakupu, Order, PO, PZwO, PrzesunMM, PrzesunMMDostawa, PrzyjecieMM,
        PrzyjecieMP, PrzyjecieRWMW, PrzyjecieWZ, PwO, ROZCHWD, RWwO, Receipt, RepeatCompletion, Reservation,
        RezerwacjaMM, SR, TransferWarehouse, UWM, WM, WydanieMM, ZWROT, ZyP
    }
}
