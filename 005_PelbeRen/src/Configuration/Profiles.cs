/*
 * Builds a fixed, in-memory table of seven field-layout profiles once, on first use of Profiles,
 * and keeps it in the single shared list ProfilesList. Each profile holds four separator settings,
 * each 0 or 1 here, and four ParameterObject groups: received products, sent documents, received
 * documents and received contractors. These groups carry Ids 1 to 4 in every profile but one. Each
 * group lists DataStructureParameter entries that pair a Polish label (Name) with an English field
 * key (Value), a Length text and an OrdinalNumber. In every list, the entries with a nonzero
 * OrdinalNumber come first, numbered 1, 2, 3 upward, and the rest carry 0.
 */
using System.Collections.Generic;

namespace PelbeRen.Configuration
{
    /// <summary>
    /// The class is static and its only member is the profile table, so the data exists once and is
    /// reached as Profiles.ProfilesList. A static class can't be instantiated or subclassed. The
    /// table is built by static initialization before the field is first read, so no setup method
    /// has to be called first.
    /// </summary>
    public static class Profiles
    {
        /// <summary>
        /// The field is public, static and not readonly, so any code can replace the whole list or
        /// add, remove or edit profiles. Every reader sees the same objects and the same changes
        /// for the rest of the process. Profiles are declared with Ids 1 to 7 in list order, so
        /// ProfilesList[n - 1] has Id n as long as nothing is inserted or removed; for example,
        /// ProfilesList[3] is the profile with Id 4. No two profiles share an Id. The initializer
        /// creates 28 groups and 222 parameter entries in all.
        /// </summary>
        public static List<Profile> ProfilesList = new List<Profile>()
            {
                new Profile()
                {
                    // Profile 1 sets all four separator values to 1, the same as profile 3.
                    // Profiles 2 and 7 set all four to 0, and profiles 4 to 6 mix them. The
                    // separators are plain ints and nothing here limits them to 0 and 1. The four
                    // groups below carry Ids 1 to 4 in the order products, sent documents,
                    // received documents, contractors, and every profile keeps that order.
                    Id = 1,
                    Name = "Domyślny",
                    ProductsDownloadSeparator = 1,
                    DocumentsDownloadSeparator = 1,
                    DocumentsUploadSeparator = 1,
                    ContractorDownloadSeparator = 1,
                    ProductReceivedData = new ParameterObject()
                    { 
                        Id = 1,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-product layout of profile 1 has seven entries with
                                // Ids 1 to 7 in declaration order. Barcode, Symbol, Name,
                                // WarehouseState and Price are numbered 1 to 5, while Price2 and
                                // Description sit at 0. Every entry in the table has Length
                                // "Oryginalna", stored as text rather than as a number. The
                                // key-to-Id pairing used here (Barcode 1, Symbol 2, Name 3,
                                // WarehouseState 4, Price 5, Price2 6, Description 7) appears
                                // again in profile 5, where the same keys are listed in another
                                // order.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Stan magazynowy",
                                Value = "WarehouseState",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 5
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentsSendedData = new ParameterObject()
                    {
                        Id = 2,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The sent-document layout of profile 1 has ten entries, Ids 1 to
                                // 10. Number, Barcode, Name, Quantity and Price are numbered 1 to
                                // 5, and Field1, Field2, Symbol, Description and Price2 are at 0.
                                // The Field1 and Field2 keys occur only in the two document
                                // groups, never in product or contractor lists. Profile 1 is the
                                // only profile whose sent-document layout starts with Number;
                                // profiles 3 to 6 start with Barcode, and profiles 2 and 7 start
                                // with Name.
                                Id = 1,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Ilość",
                                Value = "Quantity",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 5
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentReceivedData = new ParameterObject()
                    {
                        Id = 3,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-document layout of profile 1 has ten entries, Ids 1
                                // to 10, but only Number and Barcode are numbered.
                                // QuantityToCompletion sits at 0 here, while it is numbered 3 in
                                // profiles 2 to 6 and 4 in profile 7. That makes profile 1 the
                                // only one whose received-document layout numbers two entries
                                // instead of three or four. Name is declared last with Id 10, the
                                // same position it has in profiles 2 to 6.
                                Id = 1,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość do kompletacji",
                                Value = "QuantityToCompletion",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    ContractorReceivedData = new ParameterObject()
                    {
                        Id = 4,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-contractor layout of profile 1 has eight entries,
                                // Ids 1 to 8. It numbers Name, NIP, Address and Id as 1 to 4 and
                                // leaves Description, Street, PostCode and City at 0. Address is a
                                // key separate from Street, PostCode and City, and each key occurs
                                // once in this list. Only profiles 1 and 2 number any contractor
                                // entry; profiles 3 to 6 leave all eight at 0, and profile 7 has
                                // none.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "NIP",
                                Value = "NIP",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Adres",
                                Value = "Address",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Id",
                                Value = "Id",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Ulica",
                                Value = "Street",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Kod pocztowy",
                                Value = "PostCode",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Miasto",
                                Value = "City",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    }
                },
                new Profile()
                {
                    Id = 2,
                    Name = "Inwentaryzator",
                    ProductsDownloadSeparator = 0,
                    DocumentsDownloadSeparator = 0,
                    DocumentsUploadSeparator = 0,
                    ContractorDownloadSeparator = 0,
                    ProductReceivedData = new ParameterObject()
                    {
                        Id = 1,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // Profile 2, which opens above, sets all four separators to 0, as
                                // profile 7 does. Its product layout numbers Name, Barcode, Price
                                // and WarehouseState 1 to 4 and leaves Price2, Description and
                                // Symbol at 0. Profile 6 uses the same numbered sequence. Ids
                                // follow declaration order, so a key can carry another Id in
                                // another profile: Price2 is Id 5 here but Id 6 in profile 1, and
                                // Name is Id 1 here but Id 3 there. An Id therefore identifies an
                                // entry only within its own list, while Value names the same field
                                // across profiles.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Stan magazynowy",
                                Value = "WarehouseState",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentsSendedData = new ParameterObject()
                    {
                        Id = 2,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The sent-document layout of profile 2 has ten entries. It
                                // numbers Name, Barcode, Quantity and Price 1 to 4, the same
                                // sequence profile 7 uses, and leaves Number, Symbol, Price2,
                                // Field1, Field2 and Description at 0. Unlike in profile 1, Number
                                // is not numbered here; it sits fifth in the list with Id 5. Ids
                                // again run 1 to 10 in declaration order, so Price2 has Id 7 here
                                // and Id 10 in profile 1.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość",
                                Value = "Quantity",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentReceivedData = new ParameterObject()
                    {
                        Id = 3,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-document layout of profile 2 numbers Number,
                                // Barcode and QuantityToCompletion 1 to 3, followed by Symbol,
                                // Price, Field1, Field2, Description, Price2 and Name at 0.
                                // Profiles 3, 4, 5 and 6 declare exactly the same ten entries with
                                // the same Ids, labels and numbers. Each profile builds its own
                                // list objects, so a change meant for all of these profiles has to
                                // be repeated in each copy.
                                Id = 1,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość do kompletacji",
                                Value = "QuantityToCompletion",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    ContractorReceivedData = new ParameterObject()
                    {
                        Id = 4,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-contractor layout of profile 2 numbers Id 1 and
                                // Name 2, the reverse of profile 1, where Name comes first and Id
                                // fourth. The other six entries (Description, Address, Street,
                                // PostCode, City and NIP) are at 0. The entry whose Name and Value
                                // are both "Id" is a contractor field key, separate from the Id
                                // property every DataStructureParameter carries. Here that
                                // property is also 1, while in profile 1 the same key has Id 4.
                                Id = 1,
                                Name = "Id",
                                Value = "Id",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Adres",
                                Value = "Address",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Ulica",
                                Value = "Street",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Kod pocztowy",
                                Value = "PostCode",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Miasto",
                                Value = "City",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "NIP",
                                Value = "NIP",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    }
                },
                new Profile()
                {
                    Id = 3,
                    Name = "Manager SGT",
                    ProductsDownloadSeparator = 1,
                    DocumentsDownloadSeparator = 1,
                    DocumentsUploadSeparator = 1,
                    ContractorDownloadSeparator = 1,
                    ProductReceivedData = new ParameterObject()
                    {
                        Id = 1,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // Profile 3 sets all four separators to 1, like profile 1. Its
                                // product layout numbers Barcode, Symbol, Name, WarehouseState and
                                // Price 1 to 5, exactly as profile 1 does. It differs only in the
                                // two zero entries: here Description has Id 6 and Price2 has Id 7,
                                // while profile 1 gives Price2 Id 6 and Description Id 7.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Stan magazynowy",
                                Value = "WarehouseState",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 5
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentsSendedData = new ParameterObject()
                    {
                        Id = 2,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The sent-document layout of profile 3 numbers only Barcode and
                                // Quantity, as 1 and 2. The other eight entries (Name, Number,
                                // Symbol, Price, Field1, Field2, Description and Price2) are at 0.
                                // Profiles 4 and 5 repeat this list entry for entry, with matching
                                // Ids 1 to 10.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Ilość",
                                Value = "Quantity",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentReceivedData = new ParameterObject()
                    {
                        Id = 3,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-document layout of profile 3 is identical to
                                // profile 2's. Number, Barcode and QuantityToCompletion are
                                // numbered 1 to 3, the remaining seven entries are at 0, and Ids
                                // run 1 to 10 in declaration order.
                                Id = 1,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość do kompletacji",
                                Value = "QuantityToCompletion",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    ContractorReceivedData = new ParameterObject()
                    {
                        Id = 4,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // In the received-contractor layout of profile 3, all eight
                                // entries have OrdinalNumber 0. Filtering this list for nonzero
                                // numbers therefore gives an empty sequence, even though the list
                                // holds eight entries. Ids run 1 to 8 with Name first and the Id
                                // key last, an order that profiles 4, 5 and 6 repeat exactly.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Adres",
                                Value = "Address",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Ulica",
                                Value = "Street",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Kod pocztowy",
                                Value = "PostCode",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Miasto",
                                Value = "City",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "NIP",
                                Value = "NIP",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Id",
                                Value = "Id",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    }
                },
                new Profile()
                {
                    Id = 4,
                    Name = "Manager OPT",
                    ProductsDownloadSeparator = 0,
                    DocumentsDownloadSeparator = 1,
                    DocumentsUploadSeparator = 1,
                    ContractorDownloadSeparator = 1,
                    ProductReceivedData = new ParameterObject()
                    {
                        Id = 1,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // Profile 4 sets ProductsDownloadSeparator to 0 and the other
                                // three separators to 1; no other profile has that combination.
                                // Its product layout is the only one that numbers Description,
                                // placing it second: Barcode 1, Description 2, Price 3, Name 4,
                                // WarehouseState 5, with Symbol and Price2 at 0. Ids run 1 to 7 in
                                // declaration order, so Description has Id 2 here against Id 7 in
                                // profile 1.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Stan magazynowy",
                                Value = "WarehouseState",
                                Length = "Oryginalna",
                                OrdinalNumber = 5
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentsSendedData = new ParameterObject()
                    {
                        Id = 2,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The sent-document layout of profile 4 is identical to profile
                                // 3's. Barcode and Quantity are numbered 1 and 2, the other eight
                                // entries are at 0, and Ids run 1 to 10.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Ilość",
                                Value = "Quantity",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentReceivedData = new ParameterObject()
                    {
                        Id = 3,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-document layout of profile 4 holds the same ten
                                // entries as profiles 2, 3, 5 and 6. Number, Barcode and
                                // QuantityToCompletion are numbered 1 to 3, and the other seven
                                // are at 0.
                                Id = 1,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość do kompletacji",
                                Value = "QuantityToCompletion",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    ContractorReceivedData = new ParameterObject()
                    {
                        Id = 4,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-contractor layout of profile 4 has eight entries,
                                // all with OrdinalNumber 0. They come in the same order and with
                                // the same Ids as in profiles 3, 5 and 6.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Adres",
                                Value = "Address",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Ulica",
                                Value = "Street",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Kod pocztowy",
                                Value = "PostCode",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Miasto",
                                Value = "City",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "NIP",
                                Value = "NIP",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Id",
                                Value = "Id",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    }
                },
                new Profile()
                {
                    Id = 5,
                    Name = "PC Market(ScanPal2)",
                    ProductsDownloadSeparator = 0,
                    DocumentsDownloadSeparator = 1,
                    DocumentsUploadSeparator = 0,
                    ContractorDownloadSeparator = 1,
                    ProductReceivedData = new ParameterObject()
                    {
                        Id = 1,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // Profile 5 sets the product and document-upload separators to 0
                                // and the document and contractor download separators to 1, the
                                // same combination as profile 6. Its product entries are declared
                                // out of Id order (1, 3, 5, 4, 2, 6, 7), yet each key keeps the Id
                                // it has in profile 1. The numbering follows list order: Barcode
                                // 1, Name 2, Price 3, WarehouseState 4. Position and Id therefore
                                // differ: Value[1] is Name with Id 3, and Value[4] is Symbol with
                                // Id 2. A lookup by index and a lookup by Id can return different
                                // entries.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Stan magazynowy",
                                Value = "WarehouseState",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentsSendedData = new ParameterObject()
                    {
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The sent-document group of profile 5 is the only ParameterObject
                                // in the table whose Id is not assigned. It keeps that property's
                                // default value instead of the 2 that every other sent-document
                                // group carries, so a search for group Id 2 in this profile finds
                                // nothing. The entries themselves match profiles 3 and 4: Barcode
                                // and Quantity numbered 1 and 2, eight more at 0, Ids 1 to 10.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Ilość",
                                Value = "Quantity",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentReceivedData = new ParameterObject()
                    {
                        Id = 3,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-document layout of profile 5 has the same ten
                                // entries as profiles 2, 3, 4 and 6. Its group Id is set to 3, as
                                // in every other profile.
                                Id = 1,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość do kompletacji",
                                Value = "QuantityToCompletion",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    ContractorReceivedData = new ParameterObject()
                    {
                        Id = 4,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-contractor layout of profile 5 repeats the eight
                                // entries of profiles 3 and 4. All are at OrdinalNumber 0, with
                                // Ids 1 to 8.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Adres",
                                Value = "Address",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Ulica",
                                Value = "Street",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Kod pocztowy",
                                Value = "PostCode",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Miasto",
                                Value = "City",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "NIP",
                                Value = "NIP",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Id",
                                Value = "Id",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    }
                },
                new Profile()
                {
                    Id = 6,
                    Name = "SmallBuissnes(Novimag)",
                    ProductsDownloadSeparator = 0,
                    DocumentsDownloadSeparator = 1,
                    DocumentsUploadSeparator = 0,
                    ContractorDownloadSeparator = 1,
                    ProductReceivedData = new ParameterObject()
                    {
                        Id = 1,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // Profile 6 has the same separator values as profile 5: 0, 1, 0, 1
                                // in declaration order. Its product layout numbers Name, Barcode,
                                // Price and WarehouseState 1 to 4, as profile 2 does, but orders
                                // the zero entries Description, Price2, Symbol. As a result,
                                // Price2 has Id 6 here and Id 5 in profile 2, while Description
                                // has Id 5 here and Id 6 there.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Stan magazynowy",
                                Value = "WarehouseState",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentsSendedData = new ParameterObject()
                    {
                        Id = 2,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The sent-document layout of profile 6 numbers Barcode, Name and
                                // Quantity 1 to 3; it is the only profile that places Name second
                                // in this group. Number, Symbol, Price, Field1, Field2,
                                // Description and Price2 stay at 0. Price is not numbered here, so
                                // among all sent-document layouts only those of profiles 1, 2 and
                                // 7 number it.
                                Id = 1,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość",
                                Value = "Quantity",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    DocumentReceivedData = new ParameterObject()
                    {
                        Id = 3,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-document layout of profile 6 matches profiles 2 to
                                // 5. Number, Barcode and QuantityToCompletion are numbered 1 to 3,
                                // and Ids run 1 to 10.
                                Id = 1,
                                Name = "Numer dokumentu",
                                Value = "Number",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość do kompletacji",
                                Value = "QuantityToCompletion",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Symbol",
                                Value = "Symbol",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Pole01",
                                Value = "Field1",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "Pole02",
                                Value = "Field2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 9,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 10,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    },
                    ContractorReceivedData = new ParameterObject()
                    {
                        Id = 4,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-contractor layout of profile 6 is the last of four
                                // identical all-zero lists, shared by profiles 3 to 6, each with
                                // Ids 1 to 8.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Opis",
                                Value = "Description",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Adres",
                                Value = "Address",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Ulica",
                                Value = "Street",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 5,
                                Name = "Kod pocztowy",
                                Value = "PostCode",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Miasto",
                                Value = "City",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 7,
                                Name = "NIP",
                                Value = "NIP",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            },
                            new DataStructureParameter()
                            {
                                Id = 8,
                                Name = "Id",
                                Value = "Id",
                                Length = "Oryginalna",
                                OrdinalNumber = 0
                            }
                        }
                    }
                },
                new Profile()
                {
                    Id = 7,
                    Name = "KC Firma",
                    ProductsDownloadSeparator = 0,
                    DocumentsDownloadSeparator = 0,
                    DocumentsUploadSeparator = 0,
                    ContractorDownloadSeparator = 0,
                    ProductReceivedData = new ParameterObject()
                    {
                        Id = 1,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // Profile 7 sets all four separators to 0, and each of its groups
                                // lists only numbered entries, with none at OrdinalNumber 0. Its
                                // product layout has four entries: Name 1, Barcode 2, Price2 3 and
                                // WarehouseState 4. It is the only product layout that numbers
                                // Price2 rather than Price, and Price, Symbol and Description are
                                // absent. The Ids are 1, 2, 6, 4, neither contiguous nor in order,
                                // so Value[2] is the entry with Id 6 and no entry has Id 3 or 5.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 6,
                                Name = "Cena w groszach",
                                Value = "Price2",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Stan magazynowy",
                                Value = "WarehouseState",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            }
                        }
                    },
                    DocumentsSendedData = new ParameterObject()
                    {
                        Id = 2,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The sent-document layout of profile 7 numbers Name, Barcode,
                                // Quantity and Price 1 to 4, the same numbered sequence as profile
                                // 2, with Ids 1 to 4. It has no Number, Symbol, Field1, Field2,
                                // Description or Price2 entries. A search of this list by Value
                                // for any of those keys returns no match, rather than an entry at
                                // 0 as in the other profiles.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Ilość",
                                Value = "Quantity",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            }
                        }
                    },
                    DocumentReceivedData = new ParameterObject()
                    {
                        Id = 3,
                        Value = new List<DataStructureParameter>()
                        {
                            new DataStructureParameter()
                            {
                                // The received-document layout of profile 7 numbers Name, Barcode,
                                // Price and QuantityToCompletion 1 to 4, with Ids 1 to 4. It is
                                // the only received-document list without a Number entry and the
                                // only one that numbers Price. The contractor group after it keeps
                                // Id 4 but holds an empty list, not null, so enumerating it yields
                                // no entries. Every other profile lists eight contractor fields.
                                Id = 1,
                                Name = "Nazwa",
                                Value = "Name",
                                Length = "Oryginalna",
                                OrdinalNumber = 1
                            },
                            new DataStructureParameter()
                            {
                                Id = 2,
                                Name = "Kod kreskowy",
                                Value = "Barcode",
                                Length = "Oryginalna",
                                OrdinalNumber = 2
                            },
                            new DataStructureParameter()
                            {
                                Id = 3,
                                Name = "Cena",
                                Value = "Price",
                                Length = "Oryginalna",
                                OrdinalNumber = 3
                            },
                            new DataStructureParameter()
                            {
                                Id = 4,
                                Name = "Ilość do kompletacji",
                                Value = "QuantityToCompletion",
                                Length = "Oryginalna",
                                OrdinalNumber = 4
                            }
                        }
                    },
                    ContractorReceivedData = new ParameterObject()
                    {
                        Id = 4,
                        Value = new List<DataStructureParameter>()
                        
                    }
                }
            };
    }
}
