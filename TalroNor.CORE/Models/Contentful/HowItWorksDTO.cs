/*
 * Maps a step entry: system properties, header, rich text body, button text and links, two image
 * assets, alignment, type and Order.
 */
using Contentful.Core.Models;
using System;

namespace TalroNor.CORE.Models.Contentful
{
  public class HowItWorksDTO
  {
        public SystemProperties Sys { get; set; }
        public string Header { get; set; }
        public Document Body { get; set; }
        public string ButtonText { get; set; }
        /// <summary>
        /// ButtonLink is rich text, while MobileButtonLink is a plain string.
        /// </summary>
        public Document ButtonLink { get; set; }
        public Asset Image { get; set; }
        public Asset MobileImage { get; set; }
        public string MobileButtonLink { get; set; }
        public string ImageAlignment { get; set; }
        public int Order { get; set; }
        public string Type { get; set; }


    }
}
