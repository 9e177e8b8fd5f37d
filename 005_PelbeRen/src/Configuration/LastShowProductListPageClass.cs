/*
 * A plain record for a product list view: a timestamp, two strings and the list of products, each
 * a settable property.
 */
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;

namespace PelbeRen.Configuration
{
    public class LastShowProductListPageClass
    {
        public DateTime data { get; set; }
        public string property { get; set; }
        public string searchProduct { get; set; }
        public List<Product> products { get; set; }
    }

}
