/*
 * Downloads an HTML page over HTTP and returns it with a bold "Important Safety Information"
 * heading inserted, or returns a built-in HTML page when that cannot be done. GetISI is the only
 * entry point. It fetches the text and looks for the footerInfoText marker, inserting the heading
 * just after the tag that contains it. If the marker is missing, it inserts a differently styled
 * heading right after a bare <body> tag. ISICache is returned for empty responses, missing anchors
 * and exceptions, so a caller gets null only when no Uri is supplied. Nothing is kept between
 * calls, and each call creates and disposes its own HttpClient.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace TalroNor.Helpers
{
    /// <summary>
    /// Static and stateless: each GetISI call is independent and shares no mutable data with any
    /// other, so concurrent awaits need no locking. Besides the method, the only member is the
    /// ISICache constant.
    /// </summary>
    public static class ISILoader
    {
        /// <summary>
        /// Completes with one of three kinds of string: the downloaded HTML with a heading
        /// inserted, the downloaded HTML unchanged (marker found but no '&gt;' after it), or
        /// ISICache. It yields null only for a null argument. Network errors, timeouts and any
        /// exception thrown in the try body become ISICache instead of faulting the task, so
        /// callers need no try/catch around the await.
        /// </summary>
        public static async Task<string> GetISI(Uri _uri)
        {
            // This guard runs before any network work. A null Uri returns null, which differs from
            // the fallback page, so a caller can tell "no address given" apart from "fetch
            // failed". Returning early here keeps GetStringAsync from ever receiving null.
            if (_uri == null || string.IsNullOrWhiteSpace(_uri.ToString())) return null;
            // The request and every string edit sit inside this try, so anything they throw,
            // including a timeout from GetStringAsync, lands in one of the two catch blocks below
            // and yields ISICache.
            try
            {
                // Holds the downloaded body first and, on the marker path, the edited copy that is
                // returned. It is declared outside the using block but only read inside it.
                string htmlCode = null;
                // A new HttpClient with default settings (no custom headers, default timeout) is
                // created for each call. The using block disposes it on every exit, because the
                // return statements inside the block leave the using scope and trigger Dispose.
                using (var client = new HttpClient())
                {
                    // Reads the whole response body as one string. A non-success status code makes
                    // GetStringAsync throw HttpRequestException, which is mapped to ISICache
                    // below, so only a successful response reaches the anchor searches.
                    htmlCode = await client.GetStringAsync(_uri);

                    // A null or empty body skips both insertion paths entirely. With no text there
                    // is no anchor to find, and the else branch returns the fallback page.
                    if (!String.IsNullOrEmpty(htmlCode))
                    {
                        // First anchor: the first occurrence of the text footerInfoText anywhere
                        // in the page. The match is case-sensitive and is not limited to attribute
                        // values, so the same text appearing earlier in a script or comment would
                        // be found first.
                        int insertPosition = htmlCode.IndexOf("footerInfoText");
                        // Once the marker is found, this branch always returns the downloaded
                        // page, edited or not. It never falls through to the <body> search, even
                        // when the '>' search below fails.
                        if (-1 != insertPosition)
                        {
                            // Searches forward from the marker for the next '>'. For markup like
                            // <div id="footerInfoText" class="x">, that is the end of the opening
                            // tag. Example: marker at index 100 and the next '>' at index 132 give
                            // insertPosition2 = 132.
                            int insertPosition2 = htmlCode.IndexOf(">", insertPosition);
                            // A result of -1 means no '>' appears after the marker. The insert is
                            // then skipped, and the page is returned exactly as downloaded.
                            if (-1 != insertPosition2)
                            {
                                // Inserting at insertPosition2 + 1 puts the heading just after the
                                // '>', making it the first content inside the element that carries
                                // the marker. With '>' at 132, the heading starts at index 133,
                                // and everything that was at 133 onward shifts right by the
                                // heading's length. String.Insert returns a new string, which is
                                // why the result is assigned back.
                                htmlCode = htmlCode.Insert(insertPosition2 + 1,
                                     "<strong><p>Important Safety Information for <i>Dysport</i></p></strong>");
                            }
                            // Returns the page with the heading inside the marked element, or the
                            // unedited page when no '>' followed the marker.
                            return htmlCode;
                        }
                        else
                        {
                            // Second anchor, used only when the marker is absent: an exact,
                            // case-sensitive <body> with no attributes. A tag such as <body
                            // class="x"> or <BODY> does not match and sends the call to ISICache.
                            insertPosition = htmlCode.IndexOf("<body>");
                            // Only the literal six-character tag counts here; -1 means the page
                            // has no such tag and its content is discarded.
                            if (-1 != insertPosition)
                            {
                                // Adding "<body>".Length (6) places the heading right after the
                                // tag rather than before it. Example: <body> at index 40 gives
                                // insertion at 46, the first character of the body content. Unlike
                                // the marker-path heading, this one carries an inline 20px left
                                // margin.
                                return htmlCode.Insert(insertPosition + "<body>".Length,
                                "<strong><p style=\"margin-left: 20px;\">Important Safety Information for <i>Dysport</i></p></strong>");
                            }
                            else
                            {
                                // Neither anchor was found, so the downloaded page is thrown away
                                // entirely and the built-in page is returned in its place.
                                return ISICache;
                            }
                        }
                    }
                    else
                    {
                        // Reached for a null or empty response body. It gives the same fallback as
                        // a missing anchor, so callers cannot tell these two cases apart.
                        return ISICache;
                    }
                }
            }
            catch (HttpRequestException)
            {
                // HttpRequestException covers failed connections, name-resolution errors and
                // non-success status codes from GetStringAsync. Its result is the same fallback
                // page as every other failure.
                return ISICache;
            }
            catch (Exception)
            {
                // Catches everything else, including TaskCanceledException from the default
                // 100-second request timeout and any exception from the string edits. Because both
                // catch blocks return ISICache, the task never faults from inside the try.
                return ISICache;
            }
        }

        /// <summary>
        /// Fallback page returned whenever the download or the anchor search fails. It is a
        /// complete HTML document with its own inline stylesheet, a footerInfoText div that already
        /// starts with the same bold heading the marker path inserts, three id-tagged information
        /// sections, and a footer. It is returned as is and never passes through the insertion
        /// steps, so it never gets a second heading. Because it is a const built only from string
        /// literals, the compiler folds the concatenation into a single string, and GetISI can
        /// reference it even though it is declared after the method.
        /// </summary>
        const string ISICache =
    "<html>" +
    "<head>" +
    "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">" +
    "<meta name=\"viewport\" content=\"initial-scale=1\">" +
    "<title>Footer</title><style>body {font-size: 12px; position: initial; height: 100%; overflow: auto; bottom: 0; transition: height 2s ease; font-family: HKGrotesk-Regular; font-style: normal; font-weight: 400; margin: 0; padding: 0; line-height: 1.5; background-color: #e4e4e4; color: #25426b; } a { color: #25426b; cursor: pointer } sup { line-height: 0 } .safety-information-text { background-color: #e4e4e4; color: #25426b; position: relative; margin: 0 auto; padding: 10px 20px 20px; box-sizing: border-box; display: block } .safety-information-text p { width: 897px; padding: 5px 0 0; margin: 0 auto 8px } .safety-information-text ul { width: 897px; margin: 0 auto 10px; padding: 10px 0 } .safety-information-text li { margin-left: 20px } .safety-information-text h2, .safety-information-text li, .safety-information-text p, .safety-information-text section { font-size: 12px; line-height: 14px; font-family: HK Grotesk,Helvetica,sans-serif } .safety-information-text span { font-weight: 700 } .lg-no-wrap { white-space: nowrap } section { display: block; width: 897px; margin: 0 auto 10px; box-sizing: border-box } h2 { font-weight: 700 } .ci-footer { display: block; height: 250px; background-color: #fff; color: #8d8e8e; font-size: 10px; position: relative; z-index: 1; text-align: center; padding: 15px; margin: 0 auto } footer { width: 100% } footer p { text-align: center; width: 100%; padding-top: 45px; font-size: 14px; color: #687073; line-height: 16px; margin: 0 auto } footer .links { display: inline-flex; margin-top: 20px; height: 19px; width: 100%; justify-content: space-around } footer .links a { text-decoration: none; color: #25426b; font-size: 14px; line-height: 28px } footer .links a:hover { text-decoration: underline } footer .bottom { display: flex; justify-content: space-between; border-top: 1px solid #f7f7f7; padding-top: 15px } footer .bottom p { color: #f7f7f7; margin: -10px 0 0; order: 1 } .mtz-logo { order: 2 } .footer-logo { padding-top: 30px } .footer-wrapper { width: 900px; margin-left: auto; margin-right: auto; margin-bottom: 30px } @media screen and (max-width:1024px) { .footer-wrapper, footer { width: 100%; margin: 0 auto; max-width: 1026px } .ci-footer { height: auto } } @media screen and (max-width:767px) { footer .links { display: none } footer .links a { display: block; text-align: center; margin: 5px 0 } footer .bottom { display: block; text-align: center; border: none } footer .bottom p { margin-top: 10px } .footer-wrapper { width: 100%; margin: 0 } .logo-img { width: 88px } footer .footer-wrapper p { font-size: 12px; padding-bottom: 25px } .safety-information-text p, .safety-information-text ul, section { width: 100% } } @media screen and (max-width:425px) { .footer-wrapper p { height: auto } } </style>" +
    "</head>" +
    "<body> <div id=\"footerInfoText\" class=\"safety-information-text\"> <strong><p>Important Safety Information for <i>Dysport</i></p></strong> <p><em>Dysport<sup>®</sup> (abobotulinumtoxinA)</em> is a prescription injection for temporary improvement in the look of moderate to severe frown lines between the eyebrows (glabellar lines) in adults less than 65 years of age.</p><br><strong><p>Important Safety Information</p></strong>" +
    "<section id=\"isi-dysport\">" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">What is the most important information you should know about <em class=\"style-scope ci-page-extended-footer\">Dysport</em>? Spread of Toxin Effects: In some cases, the effects of <em class=\"style-scope ci-page-extended-footer\">Dysport</em> and all botulinum toxin products may affect areas of the body away from the injection site. Symptoms can happen hours to weeks after injection and may include swallowing and breathing problems, loss of strength and muscle weakness all over the body, double vision, blurred vision and drooping eyelids, hoarseness or change or loss of voice, trouble saying words clearly, or loss of bladder control. Swallowing and breathing problems can be life threatening and there have been reports of death. You are at the highest risk if these problems are pre‐existing before injection.</strong></p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">These effects could make it unsafe for you to drive a car, operate machinery, or do other dangerous activities.</strong></p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Do not have <em class=\"style-scope ci-page-extended-footer\">Dysport</em> treatment if you: </strong>are allergic to <em class=\"style-scope ci-page-extended-footer\">Dysport</em> or any of its ingredients (see the end of the Medication Guide for a list of ingredients), are allergic to cow’s milk protein, had an allergic reaction to any other botulinum toxin product, such as Myobloc<sup class=\"style-scope ci-page-extended-footer\">®</sup>, Botox<sup class=\"style-scope ci-page-extended-footer\">®</sup>, or Xeomin<sup class=\"style-scope ci-page-extended-footer\">®</sup>, have a skin infection at the planned injection site, under 18 years of age, or are pregnant or breastfeeding.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">The dose of <em class=\"style-scope ci-page-extended-footer\">Dysport</em> is not the same as the dose of any other botulinum toxin product and cannot be compared to the dose of any other product you may have used.</strong></p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Tell your doctor about any swallowing or breathing difficulties and all your muscle or nerve conditions</strong> such as amyotrophic lateral sclerosis [ALS or Lou Gehrig’s disease], myasthenia gravis, or Lambert-Eaton syndrome, which may increase the risk of serious side effects including difficulty swallowing and difficulty breathing. Serious allergic reactions have occurred with the use of <em class=\"style-scope ci-page-extended-footer\">Dysport</em>. Dry eye has also been reported.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Tell your doctor about all of your medical conditions, including</strong> if you have surgical changes to your face, very weak muscles in the treatment area, any abnormal facial change, injection site inflammation, droopy eyelids or sagging eyelid folds, deep facial scars, thick oily skin, wrinkles that can’t be smoothed by spreading them apart, or if you are pregnant or breastfeeding or planning to become pregnant or breastfeed.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Tell your doctor about all the medicines you take</strong>, including prescription and nonprescription medicines, vitamins and herbal and other natural products. Using <em class=\"style-scope ci-page-extended-footer\">Dysport</em> with certain other medicines may cause serious side effects. <strong class=\"style-scope ci-page-extended-footer\">Do not start any new medicines while taking <em class=\"style-scope ci-page-extended-footer\">Dysport</em> without talking to your doctor first.</strong></p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Especially tell your doctor if you:</strong> have received any other botulinum toxin product, such as Myobloc<sup class=\"style-scope ci-page-extended-footer\">®</sup> (rimabotulinumtoxinB), Botox<sup class=\"style-scope ci-page-extended-footer\">®</sup> (onabotulinumtoxinA), or Xeomin<sup class=\"style-scope ci-page-extended-footer\">®</sup> (incobotulinumtoxinA), in the last four months or any in the past (be sure your doctor knows exactly which product you received), have recently received an antibiotic by injection, take muscle relaxants, take an allergy or cold medicine, or take a sleep medicine.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Common Side Effects</strong><br class=\"style-scope ci-page-extended-footer\">The most common side effects are nose and throat irritation, headache, injection site pain, injection site skin reaction, upper respiratory tract infection, eyelid swelling, eyelid drooping, sinus inflammation, and nausea.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\">Ask your doctor if <em class=\"style-scope ci-page-extended-footer\">Dysport</em> is right for you.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\">You are encouraged to report negative side effects of prescription drugs to the FDA. Visit <a href=\"https://www.fda.gov/medwatch\" target=\"_blank\" class=\"style-scope ci-page-extended-footer\">www.fda.gov/medwatch</a> or call 1-800-FDA-1088.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\">Please see <em class=\"style-scope ci-page-extended-footer\">Dysport</em> <a data-event=\"ga-event\" data-label=\"Prescribing Info\" data-action=\"footer\" data-value=\"Prescribing Info\" data-category=\"navigation\" href=\"https://www.skin-labs.example/us/files/Dysport-PI_1.pdf\" target=\"_blank\" class=\"style-scope ci-page-extended-footer\">Full Prescribing Information</a> including <a data-event=\"ga-event\" data-label=\"Medication Guide\" data-action=\"footer\" data-value=\"Medication Guide\" data-category=\"navigation\" href=\"https://www.skin-labs.example/us/files/Dysport-PI_1.pdf\" target=\"_blank\" class=\"style-scope ci-page-extended-footer\">Medication Guide</a> at <a data-event=\"ga-event\" data-label=\"Dysport Info\" data-action=\"footer\" data-value=\"Dysport Info\" data-category=\"navigation\" href=\"https://www.toxin-info.example/\" target=\"_blank\" class=\"style-scope ci-page-extended-footer\">toxin-info.example</a>.</p>" +
    "</section>" +
    "<section id=\"isi-restylane\">" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Restylane Family Important Safety Information</strong><br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\">The Restylane family of products includes <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup></em>, Restylane-L<sup class=\"style-scope ci-page-extended-footer\">®</sup>, <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Lyft</em> with <em class=\"style-scope ci-page-extended-footer\">Lidocaine</em>, <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Silk</em>, <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Refyne</em>, <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Defyne</em> and <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Kysse</em>.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">APPROVED USES</strong><br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup></em> and Restylane-L<sup class=\"style-scope ci-page-extended-footer\">®</sup> are for mid-to-deep injection into the facial tissue for the correction of moderate to severe facial wrinkles and folds, such as nasolabial folds. <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup></em> and Restylane-L<sup class=\"style-scope ci-page-extended-footer\">®</sup> are also indicated for injection into the lips.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Lyft</em> with <em class=\"style-scope ci-page-extended-footer\">Lidocaine</em> is for deep implantation into the facial tissue for the correction of moderate to severe facial wrinkles and folds, such as nasolabial folds and for cheek augmentation and for the correction of age-related midface contour deficiencies. <em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Lyft</em> with <em class=\"style-scope ci-page-extended-footer\">Lidocaine</em> is also indicated for injection into the dorsal hand to correct volume loss.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Silk</em> is for lip augmentation and for correction of perioral wrinkles.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Kysse</em> is for lip augmentation and for correction of upper perioral wrinkles.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Refyne</em> is for mid-to-deep injection into the facial tissue for the correctionof moderate to severe facial wrinkles and folds, such as nasolabial folds.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Restylane<sup class=\"style-scope ci-page-extended-footer\">®</sup> Defyne</em> is for mid-to-deep injection into the facial tissue for the correction of moderate to severe deep facial wrinkles and folds, such as nasolabial folds.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"></p>" +
    "<p class=\"style-scope ci-page-extended-footer\">Do not use if you have severe allergies with a history of severe reactions (anaphylaxis), are allergic to lidocaine or gram-positive bacterial proteins used to make hyaluronic acid, prone to bleeding, or have a bleeding disorder. The safety of use while pregnant or breastfeeding has not been studied. Tell your doctor if you have a history of scarring or pigmentation disorders as these side effects can occur with hyaluronic acid fillers. Tell your doctor if you are planning other cosmetic treatments (i.e., lasers and chemical peels) as there is a possible risk of inflammation at the injection site.</p>" +
    "<br class=\"style-scope ci-page-extended-footer\">" +
    "<p class=\"style-scope ci-page-extended-footer\">Tell your doctor if you’re taking medications that lower your body’s immune response or affect bleeding, such as aspirin or warfarin, as these medications may increase the risk of bruising or bleeding at the gel injection site. Using these products on gel injection sites with skin sores, pimples, rashes, hives, cysts, or infections should be postponed until healing is complete.</p>" +
    "<br class=\"style-scope ci-page-extended-footer\">" +
    "<p class=\"style-scope ci-page-extended-footer\">The most common side effects are swelling, redness, pain, bruising, headache, tenderness, lump formation, itching at the injection site, and impaired hand function. Serious but rare side effects include delayed onset infections, recurrence of herpetic eruptions, and superficial necrosis at the injection site. The risk of unintentional injection into a blood vessel is small but can occur and could result in serious complications, which may be permanent including, vision abnormalities, blindness, stroke, temporary scabs, or permanent scarring of the skin. As with all skin injection procedures, there is a risk of infection.</p><br class=\"style-scope ci-page-extended-footer\">To report a side effect with any of the Restylane products, please call Fenvenor Laboratories, L.P at 1-555-010-0100.<br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\">" +
    "<p class=\"style-scope ci-page-extended-footer\">The Restylane family of products is available only through a licensed practitioner. Complete Instructions for Use are available at <a data-event=\"ga-event\" data-label=\"Restylane\" data-action=\"footer\" data-value=\"Restylane\" data-category=\"footer\" href=\"https://www.filler-info.example\" target=\"_blank\" class=\"style-scope ci-page-extended-footer\">www.filler-info.example</a>.</p>" +
    "<br class=\"style-scope ci-page-extended-footer\">" +
    "</section>" +
    "<section id=\"isi-sculptra\">" +
    "<p class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Important Safety Information for <em class=\"style-scope ci-page-extended-footer\">Sculptra</em></strong><br class=\"style-scope ci-page-extended-footer\"><br class=\"style-scope ci-page-extended-footer\"><strong class=\"style-scope ci-page-extended-footer\">Indication:</strong> <em class=\"style-scope ci-page-extended-footer\">Sculptra<sup class=\"style-scope ci-page-extended-footer\">®</sup></em> (injectable poly-L-lactic acid) is indicated for use in people with healthy immune systems as a single regimen for the correction of shallow to deep nasolabial fold contour deficiencies and other facial wrinkles in which deep dermal grid pattern (cross-hatch) injection technique is appropriate.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Sculptra</em> should not be used by people that are allergic to any ingredient of the product or have a history of keloid formation or hypertrophic scarring. Safety has not been established in patients who are pregnant, lactating, breastfeeding, or under 18 years of age.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Sculptra</em> has unique injection requirements and should only be used by a trained physician. Contour deficiencies should not be overcorrected because they are expected to gradually improve after treatment.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\"><em class=\"style-scope ci-page-extended-footer\">Sculptra</em> should not be injected into the blood vessels as it may cause vascular occlusion, infarction or embolic phenomena. Use at the site of skin sores, cysts, pimples, rashes, hives or infection should be postponed until healing is complete. <em class=\"style-scope ci-page-extended-footer\">Sculptra</em> should not be injected into the red area (vermillion) of the lip or in the peri-orbital area.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\">The most common side effects after initial treatment include injection site swelling, tenderness, redness, pain, bruising, bleeding, itching and lumps. Other side effects may include small lumps under the skin that are sometimes noticeable when pressing on the treated area. Larger lumps, some with delayed onset with or without inflammation or skin discoloration, have also been reported.</p>" +
    "<p class=\"style-scope ci-page-extended-footer\">" +
    "<em class=\"style-scope ci-page-extended-footer\">Sculptra</em> is available only through a licensed practitioner. Complete" +
    " Instructions for Use are available at" +
    " <a data-event=\"ga-event\" data-label=\"Sculptra\" data-action=\"footer\" data-value=\"Scultptra\" data-category=\"footer\" href=\"https://www.stimulator-info.example/ifu\" target=\"_blank\" class=\"style-scope ci-page-extended-footer\">www.stimulator-info.example/IFU</a>" +
    "</p>" +
    "</section>" +
    "</div>" +
    "<div class=\"ci-footer\">" +
    "<footer>" +
    "<div class=\"footer-wrapper\">" +
    "<div class=\"footer-logo\">" +
    "<a data-event=\"ga-event\" data-label=\"home\" data-action=\"navigation\" data-value=\"home\" data-category=\"navigation\" href=\"/home\"><img alt=\"Fenvenor\" class=\"logo-img fenvenor\" src=\"https://rewards-portal.example/images/gal-logo.png\"></a>" +
    "</div>" +
    "<p class=\"x-small\"><span>©</span> <span>2020 Fenvenor Laboratories, L.P. United States, All Rights Reserved. This site is intended for U.S. audiences only. The Dysport trademark is used under license. All other trademarks are the property of their respective owners.</span></p></div>" +
    "</footer>" +
    "</div>" +
    "</body>" +
    "</html>";
    }
}
