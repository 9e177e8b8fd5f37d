/*
 * Document is a row in the SQLite "Document" table that owns a list of Position children through a
 * cascading one-to-many relation. It carries header data as text, completion state as flags and
 * counters, and its own isError and Error fields. Every setter goes through the inherited
 * SetProperty. A new instance starts unselected, with an empty position list and a content type of
 * Documents.
 */
using System.Collections.Generic;

using System.Linq;
using PelbeRen.Data.Enums;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace PelbeRen.Repository.Models
{
    [Table("Document")]
    public class Document : BaseDataObject
    {
        private List<Position> _positions;
        private DocumentTypes _documentTypes;
        /// <summary>
        /// ContentType starts as ContentDocumentType.Documents, while _documentTypes has no
        /// initializer and starts at its enum's zero value.
        /// </summary>
        private ContentDocumentType _contentType = ContentDocumentType.Documents;
        private bool _selected;
        private string _date;
        private string _number;
        private string whatPrices;
        private string contrId;
        private string contrName;
        private bool _isForCompletion;
        private bool _isCompleted;
        private int _positionsNumber;
        private int _completedPositions;
        private int _warehouseId;
        /// <summary>
        /// Of the string fields, only ContractorNIP starts as an empty string; the others start as
        /// null.
        /// </summary>
        private string _contractorNIP = string.Empty;
        private bool _wasSended;
        private bool _isError;
        private string _error;
        private string _deliverer;
        private string uwagi;
        private string shopNumber;
        private string docInfo;
        private bool allowIncomplete;
        private string contrPriceLevel;

        /// <summary>
        /// The constructor gives Positions an empty list, so callers can add positions at once
        /// without a null check; assigning Positions later replaces the whole list.
        /// </summary>
        public Document()
        {
            Selected = false;
            Positions = new List<Position>();
        }

        /// <summary>
        /// SQLiteNetExtensions follows this relation only through its WithChildren calls; plain
        /// SQLite-net Insert, Get or Delete ignore Positions, so cascade inserts and deletes happen
        /// only through those extension methods.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.All)]
        public List<Position> Positions { get => _positions; set => SetProperty(ref _positions, value); }
        public DocumentTypes DocumentTypes { get => _documentTypes; set => SetProperty(ref _documentTypes, value); }
        public ContentDocumentType ContentType { get => _contentType; set => SetProperty(ref _contentType, value); }
        public bool Selected { get => _selected; set => SetProperty(ref _selected, value); }
        public string Date { get => _date; set => SetProperty(ref _date, value); }
        public string Number { get => _number; set => SetProperty(ref _number, value); }
        public string WhatPrices { get => whatPrices; set => SetProperty(ref whatPrices, value); }
        public string ContrId { get => contrId; set => SetProperty(ref contrId, value); }
        public string ContrName { get => contrName; set => SetProperty(ref contrName, value); }
        public bool IsForCompletion { get => _isForCompletion; set => SetProperty(ref _isForCompletion, value); }
        public bool IsCompleted { get => _isCompleted; set => SetProperty(ref _isCompleted, value); }
        /// <summary>
        /// PositionsNumber and CompletedPositions are stored counters set on their own; nothing
        /// here keeps them in step with Positions.Count or with each other.
        /// </summary>
        public int PositionsNumber { get => _positionsNumber; set => SetProperty(ref _positionsNumber, value); }
        public int CompletedPositions { get => _completedPositions; set => SetProperty(ref _completedPositions, value); }
        public int WarehouseId { get => _warehouseId; set => SetProperty(ref _warehouseId, value); }
        public string ContractorNIP { get => _contractorNIP; set => SetProperty(ref _contractorNIP, value); }
        public bool WasSended { get => _wasSended; set => SetProperty(ref _wasSended, value); }
        public bool isError { get => _isError; set => SetProperty(ref _isError, value); }
        public string Error { get => _error; set => SetProperty(ref _error, value); }
        public string Deliverer { get => _deliverer; set => SetProperty(ref _deliverer, value); }
        public string Uwagi { get => uwagi; set => SetProperty(ref uwagi, value); }
        public string ShopNumber { get => shopNumber; set => SetProperty(ref shopNumber, value); }
        public string DocInfo { get => docInfo; set => SetProperty(ref docInfo, value); }
        public bool AllowIncomplete { get => allowIncomplete; set => SetProperty(ref allowIncomplete, value); }
        public string ContrPriceLevel { get => contrPriceLevel; set => SetProperty(ref contrPriceLevel, value); }
    }
}
