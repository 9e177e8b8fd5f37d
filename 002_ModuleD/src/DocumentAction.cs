/*
 * Writes stock data through the shared Sesja object inherited from Session. DodajNowyTowar adds
 * one item card. DodajAIP adds an inventory-sheet header with one element per product.
 * DodajDokument builds a warehouse document whose header and lines come from a NoviDocument.
 * Kompletuj finds an existing document by its full number, aggregates it into a follow-up
 * document, and can trim that document's quantities and record history. Each method fills objects
 * obtained from AddNew or CreateObject and calls Sesja.Save only after they are filled; results
 * come back as a status string or as a one-entry dictionary keyed by the success flag.
 */
using Novi.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CDNBase;
using CDNTwrb1;

using CDNHlmn;
using CDNHeal;

using OP_KASBOLib;
using Microsoft.CSharp.RuntimeBinder;
using Novi.CommonLib;
using Novi.CommonLib.Logger;
using ADODB;

namespace ModuleD
{
    /// <summary>
    /// Every method uses the Sesja object of the Session base class, which the constructor sets up
    /// by passing the login on.
    /// </summary>
    public class DocumentAction : Session
    {
        public DocumentAction(ILogin login) : base(login)
        {

        }
        /// <summary>
        /// Returns "OK" after a successful save, or else the message of whatever exception was
        /// raised, so callers test the text rather than catch anything.
        /// </summary>
        public string DodajNowyTowar(Product pr)
        {
            var response = "DodajNowyTwar method break.";
            try
            {
                Towary trs = Sesja.CreateObject("CDN.Towary");

                // The new card gets its fields from the Product and is written only by the
                // Sesja.Save below; an exception before that leaves it unsaved.
                ITowar tr = (ITowar)trs.AddNew();
                tr.Kod = pr.Symbol;
                tr.Nazwa = pr.Name;
                tr.EAN = pr.Barcode;
                tr.JM = pr.Jm;
                // Every item added here gets this same rate, whatever the Product carries.
                tr.Stawka = 23.00M;

                tr.Flaga = 2;//2 jest usługą, 1 to produkt; usługa nie wpływa na stany magazynowe
                // Only the price entry whose Numer is 1 receives PriceZak; other entries keep what
                // AddNew gave them, and if no entry has Numer 1 no price is set.
                foreach (ICena price in tr.Ceny)
                {
                    if (price.Numer == 1)
                    {
                        price.WartoscNetto = pr.PriceZak;
                    }
                }
                Sesja.Save();
                response = "OK";
            }
            catch (AccessViolationException exm)
            {
                // Both catch blocks return just the message, so the caller cannot tell an access
                // violation from any other failure.
                response = exm.Message;
            }
            catch (Exception ex)
            {
                response = ex.Message;
            }
            return response;
        }
        //============================================
        public Dictionary<bool, string> DodajAIP(NoviDocument newNoviDok, int TrN_TrNID, int inwMethod)
        {

            // Adds a header tied to TrN_TrNID plus one element per product. When inwMethod equals
            // 3, a failing product is skipped and the loop goes on. With any other value the first
            // failure ends the loop, and the method returns false with that position's text.
            DefaultLogger.Log("ERPOptimaPlugin: Wywołanie metody DodajAIP, metoda nr:" + inwMethod.ToString());
            try
            {
                PodArkuszInwNagColl podArkNagColl = Sesja.CreateObject("CDN.PodArkuszInwNagColl");//Дополнительный лист.

                IPodArkuszInwNag podArkInwNag = (IPodArkuszInwNag)podArkNagColl.AddNew();//PodArkDokInvNag- заголовок AIP  
                podArkInwNag.TrNId = TrN_TrNID;
                bool bypassException = inwMethod == 3;
                bool isError = false;
                int ilNr = 0;
                string productNr = "";
                // The product count becomes the denominator of the progress text set for each
                // position.
                string iloscPoz= newNoviDok.NoviProducts.Count.ToString();
                CDNBase.ICollection elementCol = podArkInwNag.PodArkElementy;
                foreach (Product pr in newNoviDok.NoviProducts)
                {
                    try
                    {
                        // ilNr grows before anything in the body can throw, so productNr names the
                        // failing product; the third product failing gives "pozycja nr:3 :"
                        // followed by its name.
                        ilNr++;
                        productNr = $"pozycja nr:{ilNr} :{pr.Name}";
                        // CauseInfo2 is a static field on DocumentService, so it keeps the last
                        // position reached, such as "pozycja 3 / 10", after the loop ends.
                        DocumentService.CauseInfo2 = $"pozycja {ilNr} / {iloscPoz}";
                        IPodArkuszInwElem podArkInwEl = (IPodArkuszInwElem)elementCol.AddNew();
                        podArkInwEl.TwrKod = pr.Symbol;
                        podArkInwEl.Ilosc = (double)pr.Quantity;
                    }
                    catch
                    {
                        // In mode 3 the exception is swallowed and the remaining products are
                        // still added and saved.
                        if (!bypassException)
                        {
                            isError = true;
                            break;
                        }
                    }
                }
                //============================================ 
                if (isError)
                {
                    // This return comes before Sesja.Save, so this method does not persist the
                    // header or the elements added so far.
                    return new Dictionary<bool, string>() { { false, productNr } };
                }
                //Zapis do bazy danych
                Sesja.Save();
                //============================================
                return new Dictionary<bool, string>() { { true, "AIP nr." + podArkInwNag.NumerNr.ToString() } };
            }
            catch (AccessViolationException exm)
            {
                // Any failure outside the per-product try, including in Save, returns false with
                // the exception message.
                return new Dictionary<bool, string>() { { false, exm.Message } };
            }
            catch (Exception ex)
            {
                return new Dictionary<bool, string>() { { false, ex.Message } };
            }
        }
        //============================================
        public Dictionary<bool, string> DodajDokument(NoviDocument newNoviDok)
        {
            // Creates one warehouse document, sets its header from DocType, adds one line per
            // product and saves once. On success the value is NumerPelny; on failure it is the
            // exception message, possibly followed by the line being processed.
            DefaultLogger.Log("ERPOptimaPlugin: Wywołanie metody DodajDokument.");
            // 1) Tworzenie documentu magazynowego            
            int iloscNr = 0; string it = "";
            //============================================
            try
            {
                DokumentyHaMag dkhm = Sesja.CreateObject("CDN.DokumentyHaMag");
                IDokumentHaMag dhm = (IDokumentHaMag)dkhm.AddNew();
                //------------------------------------
                CDNBase.ICollection knts = Sesja.CreateObject("CDN.Kontrahenci");
                IKontrahent rcp;
                // FZK, INT, PK5 and WKA always get the fixed placeholder contractor. Other types
                // look up ContractorId with single quotes doubled, so A'B becomes A''B in the
                // filter, and appending "" turns a null id into an empty code.
                if (newNoviDok.DocType != DocumentTypes.FZK && newNoviDok.DocType != DocumentTypes.INT && newNoviDok.DocType != DocumentTypes.PK5 && newNoviDok.DocType != DocumentTypes.WKA)
                {
                    rcp = (IKontrahent)knts[$"Knt_Kod='{(newNoviDok.ContractorId + "").Replace("'", "''")}'"];
                }
                else
                {
                    //Ustawienie na "NIEOKREŚLONY"
                    rcp = (IKontrahent)knts[$"Knt_Kod='{"!NIEOKREŚLONY!"}'"];
                }
                //============================================
                CDNBase.ICollection frplt = Sesja.CreateObject("CDN.FormyPlatnosci");
                // The payment form is always the collection entry at index 1, whatever the
                // document type.
                FormaPlatnosci frplt2 = (FormaPlatnosci)frplt[1];
                //Вычленить тип документа            
                switch (newNoviDok.DocType)
                {
                    // Each case sets Rodzaj to TypDokumentu times 1000 (307 gives 307000) and
                    // copies Number into NumerObcy. A type with no case, such as NONE, leaves
                    // these header fields unset.
                    case DocumentTypes.FZ://FV ZAKUPU (tak w dok.)
                        dhm.Rodzaj = 307000;
                        dhm.TypDokumentu = 307;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.FZK://FV ZAKUPU KOREKTA (FZ zamieniona ręcznie)
                        dhm.Rodzaj = 303000;
                        dhm.TypDokumentu = 303;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.INT://DOKUMENT WEWNETRZNY
                        dhm.Rodzaj = 317000;
                        dhm.TypDokumentu = 317;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.WZ:
                        dhm.Rodzaj = 302000;
                        dhm.TypDokumentu = 302;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.WZW:
                        dhm.Rodzaj = 305000;
                        dhm.TypDokumentu = 305;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.RWP:
                        dhm.Rodzaj = 308000;
                        dhm.TypDokumentu = 308;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.RO://RO
                        dhm.Rodzaj = 301000;
                        dhm.TypDokumentu = 301;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.NZ://NZ
                        dhm.Rodzaj = 309000;
                        dhm.TypDokumentu = 309;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.PK:
                        dhm.Rodzaj = 306000;
                        dhm.TypDokumentu = 306;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.PK5:
                        dhm.Rodzaj = 304000;
                        dhm.TypDokumentu = 304;
                        dhm.NumerObcy = newNoviDok.Number;
                        dhm.Bufor = 1;
                        break;
                    case DocumentTypes.WKA:
                        dhm.Rodzaj = 311000;
                        dhm.TypDokumentu = 311;
                        dhm.NumerObcy = newNoviDok.Number;
                        // WKA is the only type created with Bufor 0; every other listed type uses
                        // Bufor 1.
                        dhm.Bufor = 0;
                        break;
                }
                dhm.Uwagi = newNoviDok.Uwagi;//Поле «Uwagi» (Uwagi), где будет добавлено указанное выражение. Необязательный атрибут.
                // The document date is the moment of the call, not a date carried by newNoviDok.
                dhm.DataDok = DateTime.Now;//Поле «Data wystawienia» (DataDok), где будет добавлено указанное выражение. Обязательный атрибут.
                dhm.FormaPlatnosci = frplt2;
                dhm.Podmiot = rcp;
                // The source warehouse comes straight from WarehouseId with no check that it
                // exists.
                dhm.MagazynZrodlowyID = newNoviDok.WarehouseId;
                //Dodawania elementów dokumentu 
                DefaultLogger.Log($"ERPOptimaPlugin: Ilość pozycji={newNoviDok.NoviProducts.Count()}");
                string iloscPozycji = newNoviDok.NoviProducts.Count.ToString();
                CDNBase.ICollection elementyColl = dhm.Elementy;
                foreach (Product pr in newNoviDok.NoviProducts)
                {
                    // iloscNr and it are declared outside the try so the catch blocks can name the
                    // line; they are updated before AddNew, so on failure they describe the
                    // product being added.
                    iloscNr++;
                    it = $"poz.nr.{iloscNr} {pr.Symbol}";
                    // This is the same static progress field that DodajAIP writes.
                    Novi.CommonLib.DocumentService.CauseInfo2 = $"pozycja {iloscNr} / {iloscPozycji}";
                    DefaultLogger.Log($"{iloscNr}:{pr.Symbol}");
                    IElementHaMag eh = (IElementHaMag)elementyColl.AddNew();
                    eh.TowarKod = pr.Symbol;                   

                    // WKA lines store the quantity in IloscJM, while every other type stores it in
                    // Ilosc.
                    if (newNoviDok.DocType == DocumentTypes.WKA)
                    {
                        eh.IloscJM = (double)pr.Quantity;
                    }
                    else
                    {
                        eh.Ilosc = (double)pr.Quantity;
                    }
                }
                //============================================
                //Zapis do bazy danych
                Sesja.Save();
                // NumerPelny is read after Save, so the returned number is the one on the saved
                // document.
                return new Dictionary<bool, string>() { { true, dhm.NumerPelny } };
                //============================================
            }
            catch (AccessViolationException exm)
            {
                string itt = "";
                // The position is added only when the loop started and did not finish. If the last line or
                // Save fails, iloscNr equals Count and only the message is returned.
                if (iloscNr > 0 && iloscNr < newNoviDok.NoviProducts.Count)
                {
                    itt = "dotyczy:" + it;
                }
                return new Dictionary<bool, string>() { { false, $"{exm.Message} {itt}" } };
            }
            catch (Exception ex)
            {
                // This catch builds the text exactly as the one above, for any other exception
                // type.
                string itt = "";
                if (iloscNr > 0 && iloscNr < newNoviDok.NoviProducts.Count)
                {
                    itt = "dotyczy:" + it;
                }
                return new Dictionary<bool, string>() { { false, $"{ex.Message} {itt}" } };
            }
        }
        //============================================
        public Dictionary<bool, string> Kompletuj(NoviDocument completeNoviDok)
        {
            // Finds the newest document numbered completeNoviDok.Number and aggregates it through
            // SerwisHaMag according to DocType, then saves. For RWP or NZ with AIP content it
            // lowers follow-up line quantities to those in completeNoviDok. It then reads the
            // follow-up number, writes history when possible and reports both numbers.
            DefaultLogger.Log("ERPOptimaPlugin: Wywołanie metody Kompletuj.");
            // WKA and NONE are refused here, before any database access.
            if (completeNoviDok.DocType == DocumentTypes.WKA || completeNoviDok.DocType == DocumentTypes.NONE)
            {
                return new Dictionary<bool, string>() { { false, $"Dokument typu {completeNoviDok.DocType} nie podlega realizacji." } };
            }
            //============================================
            try
            {
                ADODB.Connection optimaDB;

                optimaDB = Sesja.Connection;

                ADODB.Recordset reco = new ADODB.Recordset();

                // TOP 1 with descending id picks the newest of several documents sharing a number;
                // a null Number puts an empty string in the filter.
                string q = $"select top 1 TrN_TrNId as ID from cdn.TraNag where TrN_NumerPelny='{completeNoviDok.Number?.Replace("'", "''")}' order by TrN_TrNId desc ";
                // A static cursor gives a usable RecordCount for the zero check, and this open
                // recordset is passed to AgregujDokumenty and closed only after Sesja.Save.
                reco.Open(q, optimaDB, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockReadOnly, 1);
                if (reco.RecordCount == 0)
                {
                    return new Dictionary<bool, string>() { { false, $"Brak dokumentu nr: {completeNoviDok.Number}" } };
                }
                // i holds the found TrN_TrNId and is spliced into every later query.
                var i = reco.Fields[0].Value;//nr ERPDoc
                                             //============================================
                SerwisHaMag serwHM = Sesja.CreateObject("Cdn.SerwisHaMag");//Чтобы получить доступ к документам, нужно использовать этот объект  
                bool isAdditionalColectionNeeded = false;
                string iterationComment = "";
                switch (completeNoviDok.DocType)
                {
                    // Each case passes the recordset and WarehouseId to AgregujDokumenty with a
                    // pair of type codes and sets iterationComment, the label used in the result
                    // and history; WZ, WZW and RWP all share the label WZ.
                    case DocumentTypes.FZ:
                        //Слияние РПЗ->FZ                          
                        serwHM.AgregujDokumenty(307, reco, completeNoviDok.WarehouseId, 301);
                        iterationComment = "FZ";
                        break;
                    case DocumentTypes.WZ:
                        serwHM.AgregujDokumenty(302, reco, completeNoviDok.WarehouseId, 306);
                        iterationComment = "WZ";
                        break;
                    case DocumentTypes.WZW:
                        serwHM.AgregujDokumenty(305, reco, completeNoviDok.WarehouseId, 306);
                        iterationComment = "WZ";
                        break;
                    case DocumentTypes.RWP:
                        serwHM.AgregujDokumenty(308, reco, completeNoviDok.WarehouseId, 306);
                        iterationComment = "WZ";
                        // Only RWP and NZ whose ContentDocType is AIP take the partial-completion
                        // step below.
                        isAdditionalColectionNeeded = completeNoviDok.ContentDocType == ContentDocumentType.AIP;
                        break;
                    case DocumentTypes.RO:
                        serwHM.AgregujDokumenty(301, reco, completeNoviDok.WarehouseId, 307);
                        iterationComment = "PZ";
                        break;
                    case DocumentTypes.NZ:
                        serwHM.AgregujDokumenty(309, reco, completeNoviDok.WarehouseId, 307);
                        iterationComment = "PZ";
                        isAdditionalColectionNeeded = completeNoviDok.ContentDocType == ContentDocumentType.AIP;
                        break;
                    case DocumentTypes.PK:
                        serwHM.AgregujDokumenty(306, reco, completeNoviDok.WarehouseId, 302);
                        iterationComment = "FS";
                        break;
                    // Any other type, such as FZK, INT or PK5, has nothing aggregated and is refused.
                    default:
                        return new Dictionary<bool, string>() { { false, $"Dokument typu {completeNoviDok.DocType} nie podlega realizacji." } };
                }

                // This save happens before any later step, so an exception afterwards returns
                // false even though the aggregation is already stored.
                Sesja.Save();
                reco.Close();

                // rezim and compl keep these defaults unless at least one follow-up line is
                // lowered.
                string rezim = "jednostopniowa";
                string compl = "";
                if (isAdditionalColectionNeeded)
                {
                    // The two-second block runs before the follow-up lookup and adds that delay to
                    // every partial completion.
                    Thread.Sleep(2000);
                    DefaultLogger.Log($"Proces kompletacji częściowej novi doc: {completeNoviDok.Number}");
                    //Novi has nr of ERP producktion (first) doc, we need suiting document:
                    q = completeNoviDok.DocType == DocumentTypes.RWP ? $"select top 1 TrN_TrNId as ID from cdn.TraNag where TrN_FaId={i} order by TrN_TrNId desc " :
                        $"select top 1 TrN_FaId as ID from cdn.TraNag where TrN_TrNId={i} order by TrN_TrNId desc ";
                    // For RWP the follow-up is the newest document whose TrN_FaId equals i; for NZ
                    // the follow-up id is the TrN_FaId stored on document i itself.
                    reco.Open(q, optimaDB, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockReadOnly, 1);
                    if (reco.RecordCount > 0)
                    {
                        var wzI = reco.Fields[0].Value;
                        DokumentyHaMag fin = Sesja.CreateObject("CDN.DokumentyHaMag");
                        IDokumentHaMag wzFin = fin[$"TrN_TrNId={wzI}"];
                        string finStr = wzFin.NumerPelny;
                        DefaultLogger.Log($"Proces kompletacji częściowej erp doc: {finStr}");
                        bool isDifferent = false;
                        foreach (IElementHaMag col in wzFin.Elementy)
                        {
                            string rowInfo = $"pozycja: {col.TowarNazwa} {col.TowarEAN} {col.Ilosc.ToString("0.00")}";
                            // Lines are matched by EAN against Barcode; Find takes the first
                            // product with that barcode, so duplicate barcodes in completeNoviDok
                            // count once.
                            var noviP = completeNoviDok.NoviProducts.Find(x => x.Barcode == col.TowarEAN);
                            if (noviP != null)
                            {
                                // Quantities are only ever lowered: a line of 10.00 against 6.00
                                // becomes 6.00 and marks the document as changed, while 12.00
                                // leaves 10.00 as it is.
                                if (noviP.Quantity < (decimal)col.Ilosc)
                                {
                                    col.Ilosc = (double)noviP.Quantity;
                                    rowInfo += $" na {noviP.Quantity.ToString("0.00")}";
                                    isDifferent = true;
                                }
                                else
                                {
                                    rowInfo += $" bez korekty (rozliczenie pełne)";
                                }
                            }
                            else
                            {
                                rowInfo += $" brak w noviDoc";
                            }
                            DefaultLogger.Log(rowInfo);
                        }
                        // The second save runs only when at least one line was lowered, which also
                        // switches the result to częściowo and the history mode to wielostopniowa.
                        if (isDifferent)
                        {
                            Sesja.Save();
                            compl = "częściowo";
                            rezim = "wielostopniowa";
                        }
                    }
                    // The recordset is closed here whether or not the follow-up was found, so the
                    // next Open can reuse it.
                    reco.Close();
                }
                string erpDocNr = "";
                string mag_kod = "";
                // The follow-up number uses the same relation as the partial step: for RWP the
                // document pointing at i, otherwise the one whose id is i's TrN_FaId.
                if (completeNoviDok.DocType == DocumentTypes.RWP)
                {
                    mag_kod = $"select top 1 TrN_NumerPelny from cdn.TraNag where TrN_FaId='{i}' order by TrN_TrNId desc ";
                }
                else
                {
                    mag_kod = $"select top 1 TrN_NumerPelny from cdn.TraNag where TrN_TrNId=(select top 1 TrN_FaId from cdn.TraNag where TrN_TrNId={i} order by TrN_TrNId desc) order by TrN_TrNId desc";
                }
                if (mag_kod != "")
                {
                    reco.Open(mag_kod, optimaDB, ADODB.CursorTypeEnum.adOpenStatic, ADODB.LockTypeEnum.adLockReadOnly, 1);
                    // When no follow-up is found erpDocNr stays empty, and the success text then
                    // ends right after the label.
                    erpDocNr = reco.RecordCount > 0 ? reco.Fields[0].Value.ToString() : "";
                    reco.Close();
                }
                try
                {
                    // History is written only when that connection is available, and the empty
                    // catch means a history failure never changes the returned result.
                    if (NoviSerwisDBContext.IsConnectionAvail)
                    {
                        using (POCOScenario x = new POCOScenario())
                        {
                            // Stores the completed number, the label with the follow-up number,
                            // and the mode as one history entry.
                            x.AddDocumentsCompletionHistory(completeNoviDok.Number, $"{iterationComment}:{erpDocNr}", $"{rezim}", "", "");
                        }
                    }
                }
                catch
                {
                }
                // Completing RO number X without trimming gives "Zrealizowano  X do PZ: " plus the
                // follow-up number, with a double space where compl is empty.
                return new Dictionary<bool, string>() { { true, $"Zrealizowano {compl} {completeNoviDok.Number} do {iterationComment}: {erpDocNr}" } };
            }
            catch (AccessViolationException exm)
            {
                // Both catch blocks return only the exception message, whichever step failed.
                return new Dictionary<bool, string>() { { false, exm.Message } };
            }
            catch (Exception ex)
            {
                return new Dictionary<bool, string>() { { false, ex.Message } };
            }
        }
    }
}
