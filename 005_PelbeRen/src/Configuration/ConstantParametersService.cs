/*
 * Supplies fixed field layouts for four data exchanges: received products, sent documents,
 * received documents and received contractors. Each property builds a new ParameterObject whose Id
 * is the matching ReceivedParameters value cast to int and whose Value is a list of
 * DataStructureParameter entries. Every entry pairs a Polish display Name with an English field
 * identifier in Value, a Length of "Oryginalna" and an OrdinalNumber. In each list the first few
 * entries are numbered consecutively from 1 and the rest have 0. Entry Ids run from 1 upward and
 * restart in every list.
 */
using PelbeRen.Configuration.ParameterContainers;
using System.Collections.Generic;
using PelbeRen.Configuration;
using Lorrerio.SettingsOrganizer.Data.Enums;
using PelbeRen.Configuration;

namespace PelbeRen.Configuration
{
    /// <summary>
    /// Implements IConstantParametersService with getter-only properties and no fields, so an
    /// instance holds no state and any instance returns the same layouts.
    /// </summary>
    internal class ConstantParametersService : IConstantParametersService
    {
        /// <summary>
        /// Seven product fields. Barcode, Symbol, Name, WarehouseState and Price carry
        /// OrdinalNumber 1 to 5, while Price2 (labelled as the price in grosze) and Description
        /// carry 0.
        /// </summary>
        public ParameterObject ProductReceivedData
        {
            get
            {
                // A fresh object on every get, so a caller that edits the returned list or its
                // entries does not change what the next call returns.
                return new ParameterObject
                {
                    Id = (int)ReceivedParameters.Products,
                    Value = new List<DataStructureParameter>()
                    {
                        new DataStructureParameter()
                        {
                            // Id identifies an entry only within its own list; the same Ids recur
                            // in the other properties for different fields. E.g. Id 3 is Name here
                            // but QuantityToCompletion in DocumentReceivedData, so Id alone does
                            // not name a field across lists.
                            Id = 1,
                            Name="Kod kreskowy",
                            Value = "Barcode",
                            Length = "Oryginalna",
                            OrdinalNumber=1
                        },
                        new DataStructureParameter()
                        {
                            Id = 2,
                            Name="Symbol",
                            Value = "Symbol",
                            Length = "Oryginalna",
                            OrdinalNumber=2

                        },
                        new DataStructureParameter()
                        {
                            Id = 3,
                            Name="Nazwa",
                            Value = "Name",
                            Length = "Oryginalna",
                                OrdinalNumber=3

                        },
                        new DataStructureParameter()
                        {
                            Id = 4,
                            Name="Stan magazynowy",
                            Value = "WarehouseState",
                            Length = "Oryginalna",
                            OrdinalNumber=4
                        },
                        new DataStructureParameter()
                        {
                            Id=5,
                            Name="Cena",
                            Value = "Price",
                            Length="Oryginalna",
                            OrdinalNumber=5
                        },
                           new DataStructureParameter()
                        {
                            Id = 6,
                            Name="Cena w groszach",
                            Value = "Price2",
                            Length = "Oryginalna",
                                 OrdinalNumber=0
                        },
                        new DataStructureParameter()
                        {
                            Id = 7,
                            Name="Opis",
                            Value = "Description",
                            Length = "Oryginalna",
                                 OrdinalNumber=0
                        },
                    }
                };
            }
        }

        /// <summary>
        /// Ten fields for outgoing documents. Number, Barcode, Name, Quantity and Price hold
        /// OrdinalNumber 1 to 5; Field1, Field2, Symbol, Description and Price2 hold 0.
        /// </summary>
        public ParameterObject DocumentsSendedData
        {
            get
            {
                // Its Id comes from ReceivedParameters.SaveDocument. The entry order differs from
                // DocumentReceivedData, e.g. Name is Id 3 here but Id 10 there.
                return new ParameterObject
                {
                    Id = (int)ReceivedParameters.SaveDocument,
                    Value = new List<DataStructureParameter>()
                    {
                        new DataStructureParameter()
                        {
                            // Each list has exactly one entry with OrdinalNumber 1; in both
                            // document lists it is Number, labelled as the document number.
                            Id = 1,
                            Name="Numer dokumentu",
                            Value = "Number",
                            Length="Oryginalna",
                            OrdinalNumber=1
                        },
                        new DataStructureParameter()
                        {
                            Id=2,
                            Name="Kod kreskowy",
                            Value="Barcode",
                            Length="Oryginalna",
                            OrdinalNumber=2
                        },
                       new DataStructureParameter()
                        {
                            Id = 3,
                            Name="Nazwa",
                            Value = "Name",
                            Length = "Oryginalna",
                            OrdinalNumber=3

                        },
                       new DataStructureParameter()
                        {
                            Id = 4,
                            Name="Ilość",
                            Value = "Quantity",
                            Length="Oryginalna",
                            OrdinalNumber=4
                        },
                       new DataStructureParameter()
                        {
                            Id = 5,
                            Name="Cena",
                            Value = "Price",
                            Length="Oryginalna",
                            OrdinalNumber=5
                        },
                       new DataStructureParameter()
                        {
                            Id = 6,
                            Name="Pole01",
                            Value = "Field1",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 7,
                            Name="Pole02",
                            Value = "Field2",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 8,
                            Name="Symbol",
                            Value = "Symbol",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 9,
                            Name="Opis",
                            Value = "Description",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 10,
                            Name="Cena w groszach",
                            Value = "Price2",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        }
                    }
                };
            }
        }



        /// <summary>
        /// Ten fields for incoming documents. Only Number and Barcode have nonzero OrdinalNumbers
        /// (1 and 2). The other eight have 0, including QuantityToCompletion (labelled as quantity
        /// to complete) and Name.
        /// </summary>
        public ParameterObject DocumentReceivedData
        {
            get
            {
                // Id is ReceivedParameters.Documents, and each get again returns a new instance.
                return new ParameterObject
                {
                    Id = (int)ReceivedParameters.Documents,
                    Value = new List<DataStructureParameter>()
                    {
                        new DataStructureParameter()
                        {
                            // Where a field also appears in DocumentsSendedData its Name and Value
                            // match, but Id and OrdinalNumber can differ. E.g. Symbol is Id 8
                            // there and Id 4 here, and Price has OrdinalNumber 5 there and 0 here.
                            Id = 1,
                            Name="Numer dokumentu",
                            Value = "Number",
                            Length="Oryginalna",
                            OrdinalNumber=1
                        },
                        new DataStructureParameter()
                        {
                            Id=2,
                            Name="Kod kreskowy",
                            Value="Barcode",
                            Length="Oryginalna",
                            OrdinalNumber=2
                        },
                       new DataStructureParameter()
                        {
                            Id = 3,
                            Name="Ilość do kompletacji",
                            Value = "QuantityToCompletion",
                            Length = "Oryginalna",
                                 OrdinalNumber=0

                        },
                       new DataStructureParameter()
                        {
                            Id = 4,
                            Name="Symbol",
                            Value = "Symbol",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 5,
                            Name="Cena",
                            Value = "Price",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 6,
                            Name="Pole01",
                            Value = "Field1",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 7,
                            Name="Pole02",
                            Value = "Field2",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 8,
                            Name="Opis",
                            Value = "Description",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 9,
                            Name="Cena w groszach",
                            Value = "Price2",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 10,
                            Name="Nazwa",
                            Value = "Name",
                            Length="Oryginalna",
                                 OrdinalNumber=0
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Eight contractor fields. Name, NIP, Address and Id carry OrdinalNumber 1 to 4;
        /// Description, Street, PostCode and City carry 0. Address is listed alongside the separate
        /// Street, PostCode and City entries.
        /// </summary>
        public ParameterObject ContractorReceivedData
        {
            get
            {
                // Id is ReceivedParameters.Contractors; each get returns a new instance as in the
                // other properties.
                return new ParameterObject
                {
                    Id = (int)ReceivedParameters.Contractors,
                    Value = new List<DataStructureParameter>()
                    {
                        new DataStructureParameter()
                        {
                            // The entry with Value "Id" is a contractor field identifier. It is
                            // separate from each entry's own Id property, which for that entry is
                            // 4.
                            Id = 1,
                            Name="Nazwa",
                            Value = "Name",
                            Length="Oryginalna",
                            OrdinalNumber=1
                        },
                        new DataStructureParameter()
                        {
                            Id=2,
                            Name="NIP",
                            Value="NIP",
                            Length="Oryginalna",
                            OrdinalNumber=2
                        },
                       new DataStructureParameter()
                        {
                            Id = 3,
                            Name="Adres",
                            Value = "Address",
                            Length = "Oryginalna",
                                    OrdinalNumber=3

                        },
                       new DataStructureParameter()
                        {
                            Id = 4,
                            Name="Id",
                            Value = "Id",
                            Length="Oryginalna",
                                    OrdinalNumber=4
                        },
                       new DataStructureParameter()
                        {
                            Id = 5,
                            Name="Opis",
                            Value = "Description",
                            Length="Oryginalna",
                                    OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 6,
                            Name="Ulica",
                            Value = "Street",
                            Length="Oryginalna",
                                    OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 7,
                            Name="Kod pocztowy",
                            Value = "PostCode",
                            Length="Oryginalna",
                                OrdinalNumber=0
                        },
                       new DataStructureParameter()
                        {
                            Id = 8,
                            Name="Miasto",
                            Value = "City",
                            Length="Oryginalna",
                                OrdinalNumber=0
                        }
                    }
                };
            }
        }
    }
}
