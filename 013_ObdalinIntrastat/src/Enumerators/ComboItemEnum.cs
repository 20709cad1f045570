/*
 * Holds the program's fixed choice lists as enums nested in one static class, so each is
 * referenced as ComboItemEnum.Name. Every member has a Description attribute with a short
 * camelCase string and an explicit integer value, and that value is what a cast to or from int
 * yields. Reordering the declarations changes no numbers, but renumbering a member changes what
 * any existing integer converts to. Some lists start at 0 and others at 1, which decides whether
 * default(T) names a member. System.Runtime.Serialization is imported only for the EnumMember
 * attribute on the Greece entry.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Obdalin.Intrastat.Enumerators
{
    public static class ComboItemEnum
    {
        /// <summary>
        /// Values run 1 to 3, so default(BelgiumRegionEnum) is 0 and matches no member; an unset
        /// field reads as an undefined region, not as FLANDERS.
        /// </summary>
        public enum BelgiumRegionEnum
        {
            [Description("flanders")]
            FLANDERS = 1,

            [Description("wallonia")]
            WALLONIA = 2,

            [Description("brussels")]
            BRUSSELS = 3,
        }

        /// <summary>
        /// Starts at 0, so an unset field of this type reads as EXW. Values 0 to 14 are contiguous,
        /// with DAP declared last at 14 after XXX at 13.
        /// </summary>
        public enum DeleveryTermsEnum
        {
            [Description("exWorks")]
            EXW = 0,

            [Description("freeCarrier")]
            FCA = 1,

            [Description("freeAlongsideShip")]
            FAS = 2,

            [Description("freeOnBoard")]
            FOB = 3,

            [Description("costAndFreight")]
            CFR = 4,

            [Description("costInsuranceFreight")]
            CIF = 5,

            [Description("carriagePaid")]
            CPT = 6,

            [Description("carriageAndInsurancePaid")]
            CIP = 7,

            [Description("deliveredAtFrontier")]
            DAF = 8,

            [Description("deliveredExShip")]
            DES = 9,

            [Description("deliveredAtTerminal")]
            DEQ = 10,

            [Description("deliveredDutyNotPaid")]
            DDU = 11,

            [Description("deliveredDutyPaid")]
            DDP = 12,

            [Description("deliveryTermsOtherThanTheAbove")]
            XXX = 13,

            [Description("deliveredToDestination")]
            DAP = 14
        }

        /// <summary>
        /// Values run 1 to 9, and 0, the default, is not a member.
        /// </summary>
        public enum FretTypeEnum
        {
            [Description("transportBySea")]
            SEA = 1,

            [Description("transportByRail")]
            RAIL = 2,

            [Description("transportByRoad")]
            ROAD = 3,

            [Description("transportByAir")]
            AIR = 4,

            [Description("consigmentByPost")]
            POST = 5,

            /// <summary>
            /// The member named _ holds 6 with description "-", which keeps 1 to 9 free of gaps, so
            /// Enum.IsDefined accepts every integer in that range.
            /// </summary>
            [Description("-")]
            _ = 6,

            [Description("fixedTransportInstallations")]
            FIXED = 7,

            [Description("transportByInlandWaterway")]
            INLAND_WATERWAY = 8,

            [Description("ownPropulsion")]
            OWN = 9,
        }

        /// <summary>
        /// 28 members with contiguous values 0 to 27, so the default is AT; ToString() returns the
        /// member name, such as "DE" for 5.
        /// </summary>
        public enum IntrastatCountryEnum
        {
            [Description("austria")]
            AT = 0,

            [Description("belgium")]
            BE = 1,

            [Description("bulgaria")]
            BG = 2,

            [Description("cyprus")]
            CY = 3,

            [Description("czech_republic")]
            CZ = 4,

            [Description("germany")]
            DE = 5,

            [Description("denmark")]
            DK = 6,

            [Description("estonia")]
            EE = 7,

            [Description("spain")]
            ES = 8,

            [Description("finland")]
            FI = 9,

            [Description("france")]
            FR = 10,

            [Description("greece")]
            [EnumMember(Value = "EL")]
            GR = 11,

            [Description("croatia")]
            HR = 12,

            [Description("hungary")]
            HU = 13,

            [Description("ireland")]
            IE = 14,

            [Description("italy")]
            IT = 15,

            [Description("lithuania")]
            LT = 16,

            [Description("luxembourg")]
            LU = 17,

            [Description("latvia")]
            LV = 18,

            [Description("malta")]
            MT = 19,

            [Description("netherlands")]
            NL = 20,

            [Description("poland")]
            PL = 21,

            [Description("portugal")]
            PT = 22,

            [Description("romania")]
            RO = 23,

            [Description("sweden")]
            SE = 24,

            [Description("slovakRepublic")]
            SK = 25,

            [Description("slovenia")]
            SI = 26,

            /// <summary>
            /// XI is the highest value at 27; a country appended after it would take 28 without
            /// shifting any existing number.
            /// </summary>
            [Description("northIrland")]
            XI = 27,
        }

        /// <summary>
        /// Only two members, 19 and 29, each with a description equal to its name; 0 and 1 are not
        /// members, so the type cannot be used as a two-state index or converted from a bool.
        /// </summary>
        public enum RegimeEnum
        {
            [Description("ARRIVAL")]
            ARRIVAL = 19,

            [Description("EXPEDITION")]
            EXPEDITION = 29,
        }

        /// <summary>
        /// Two-digit codes with gaps, grouped by tens digit; an integer such as 15 or 30 casts
        /// without error, but Enum.IsDefined returns false for it.
        /// </summary>
        public enum TransactionLuxEnum
        {
            //1X - for purchase / sale
            [Description("buySaleFirm")]
            BUY_SALE_FRIM = 11,
            [Description("deliveryForSaleOnSightOrOnTrial")]
            DELIVERY_FOR_SALE_ON_SIGHT_OR_ON_TRIAL = 12,
            [Description("barterInKindCompensation")]
            BARTER = 13,
            [Description("financialLeasing")]
            FINANCIAL_LEASING = 14,
            /// <summary>
            /// OTHERS_1X, OTHERS_2X and OTHERS_9X (19, 29 and 99) all share the description
            /// "others", so a reverse lookup by description cannot tell them apart.
            /// </summary>
            [Description("others")]
            OTHERS_1X = 19,

            //2X - for returning goods after dispatch
            [Description("returnShipmentOfGoods")]
            RETURN_SHIPMENT_OF_GOODS = 21,
            [Description("replacementOfReturnedGood")]
            REPLACEMENT_OF_RETURNED_GOOD = 22,
            [Description("remplacementUnderWarrantyNonReturnedGoods")]
            REPLACEMENT_UNDER_WARRANTY_NON_RETURNED_GOODS = 23,
            [Description("others")]
            OTHERS_2X = 29,

            [Description("goodsSuppliedUnderAidUEE")]
            GOODS_SUPPLIED_UNDER_AID_UEE = 31, //Goods supplied under « Aid EEC »
            [Description("otherGovernmentAid")]
            OTHER_GOVERNMENT_AID = 32,
            [Description("otherAid")]
            OTHER_AID = 33,

            [Description("goodsThatShouldBeReturnedToTheOriginalMemberState")]
            GOODS_THAT_SHOULD_BE_RETURNED_TO_THE_ORIGINAL_MEMBER_STATE = 41,
            [Description("goodsThatShouldNotBeReturnedToTheOriginalMemberState")]
            GOODS_THAT_SHOULD_NOT_BE_RETURNED_TO_THE_ORIGINAL_MEMBER_STATE = 42,
            [Description("goodsReturningToTheOriginalMemberStateOfDispatch")]
            GOODS_RETURNING_TO_THE_ORIGINAL_MEMBER_STATE_OF_DISPATCH = 51,
            [Description("goodsThatDoNotReturnToTheOriginalMemberStateOfArrival")]
            GOODS_THAT_DO_NOT_RETURN_TO_THE_ORIGINAL_MEMBER_STATE_OF_ARRIVAL = 52,

            //6X - Return of goods after repair or maintenance
            [Description("operationWithAViewToRepairMaintenanceForAFee")]
            OPERATION_WITH_A_VIEW_TO_REPAIR_MAINTENANCE_FOR_A_FEE = 61,
            [Description("operationAfterRepairMaintenanceForAFee")]
            OPERATION_AFTER_REPAIR_MAINTENANCE_FOR_A_FEE = 62,
            [Description("operationWithAViewToRepairMaintenanceFreeOfCharge")]
            OPERATION_WITH_A_VIEW_TO_REPAIR_MAINTENANCE_FREE_OF_CHARGE = 63,
            [Description("operationAfterRepairMaintenanceFreeOfCharge")]
            OPERATION_AFTER_REPAIR_MAINTENANCE_FREE_OF_CHARGE = 64,

            [Description("operationUnderAJointDefenceProgramme")]
            OPERATION_UNDER_A_JOINT_DEFENCE_PROGRAMME = 70,

            //8X - Covers the supply of construction materials and various components for building projects.
            [Description("supplyOfMaterialsAndMachineryAsPartOfAGeneralConstruction")]
            SUPPLY_OF_MATERIALS_AND_MACHINERY_AS_PART_OF_A_GENERAL_CONSTRUCTION = 80,

            [Description("hireLoanAndOperationalLeasingForMoreThan24Months")]
            HIRE_LOAN_AND_OPERATIONAL_LEASING_FOR_MORE_THAN_24_MONTHS = 91,

            [Description("movementOfStockNotResultingInAnActualOrIntendedTransferOfOwership")]
            MOVEMENT_OF_STOCK_NOT_RESULTING_IN_AN_ACTUAL_OR_INTENDED_TRANSFER_OF_OWERSHIP = 92,

            [Description("others")]
            OTHERS_9X = 99
        }

        /// <summary>
        /// Many values repeat those of TransactionLuxEnum with other meanings: 31 is movements to
        /// or from a warehouse here but goods supplied under aid there. Casting an int from one
        /// enum to the other therefore changes the transaction described, and default 0 is not a
        /// member of either.
        /// </summary>
        public enum TransactionType2022Enum
        {
            [Description("outrightSalePurchaseExceptDirectTrade")]
            OUTRIGHT_SALE_PURCHASE_EXCEPT_DIRECT_TRADE = 11,

            [Description("directTradeWithByPrivateConsumers")]
            DIRECT_TRADE_WITH_BY_PRIVATE_CONSUMERS = 12,

            [Description("returnedGoods")]
            RETURNED_GOODS = 21,

            [Description("replacementOfReturnedGoods")]
            REPLACEMENT_OF_RETURNED_GOODS = 22,

            [Description("replacementForUnreturnedGoods")]
            REPLACEMENT_FOR_UNRETURNED_GOODS = 23,

            [Description("movementsToFromAWarehouse")]
            MOVEMENTS_TO_FROM_A_WAREHOUSE = 31,

            [Description("supplyForSightOrTrialSale")]
            SUPPLY_FOR_SIGHT_OR_TRIAL_SALE = 32,

            [Description("leasing")]
            LEASING = 33,

            [Description("transactionsInvolvingTransferOfOwnershipWithoutFinancialCompensation")]
            TRANSACTIONS_INVOLVING_TRANSFER_OF_OWNERSHIP_WITHOUT_FINANCIAL_COMPENSATION = 34,

            [Description("goodsSupposedToReturnToTheOriginalMemberStateCountryOfExport")]
            GOODS_SUPPOSED_TO_RETURN_TO_THE_ORIGINAL_MEMBER_STATE_COUNTRY_OF_EXPORT = 41,

            [Description("goodsNotSupposedToReturnToTheOriginalMemberStateCountryOfExport")]
            GOODS_NOT_SUPPOSED_TO_RETURN_TO_THE_ORIGINAL_MEMBER_STATE_COUNTRY_OF_EXPORT = 42,

            [Description("goodsReturningToTheInitialMemberStateCountryOfExport")]
            GOODS_RETURNING_TO_THE_INITIAL_MEMBER_STATE_COUNTRY_OF_EXPORT = 51,

            [Description("goodsNotReturningToTheInitialMemberStateCountryOfExport")]
            GOODS_NOT_RETURNING_TO_THE_INITIAL_MEMBER_STATE_COUNTRY_OF_EXPORT = 52,

            /// <summary>
            /// 60 is a single code here, while TransactionLuxEnum splits repair and maintenance
            /// operations into 61 to 64 and has no 60.
            /// </summary>
            [Description("operationAfterRepairOrMaintenance")]
            OPERATION_AFTER_REPAIR_OR_MAINTENANCE = 60,

            [Description("releaseOfGoodsForFreeCirculationInOneMemberStateWithSubsequentExportToAnotherMemberState")]
            RELEASE_OF_GOODS_FOR_FREE_CIRCULATION_IN_ONE_MEMBER_STATE_WITH_SUBSEQUENT_EXPORT_TO_ANOTHER_MEMBER_STATE = 71,

            [Description("transportOfGoodsFromOneMemberStateToAnotherWithAViewToPlacingTheGoodsUnderTheExport")]
            TRANSPORT_OF_GOODS_FROM_ONE_MEMBER_STATE_TO_ANOTHER_WITH_A_VIEW_TO_PLACING_THE_GOODS_UNDER_THE_EXPORT = 72,

            [Description("providingGeneralConstruction")]
            PROVIDING_GENERAL_CONSTRUCTION = 80,

            [Description("otherHireLoanAndHirePurchaseOver24Months")]
            OTHER_HIRE_LOAN_AND_HIRE_PURCHASE_OVER_24_MONTHS = 91,

            [Description("otherTransactionsAreNotRecordedElsewhere")]
            OTHER_TRANSACTIONS_ARE_NOT_RECORDED_ELSEWHERE = 99
        }

        /// <summary>
        /// Single-digit codes 1 to 9 with no gap, so default 0 is not a member. Where the
        /// descriptions line up, the value equals the tens digit of a TransactionLuxEnum code: 23 /
        /// 10 = 2 gives RETURNING_OF_GOODS_AFTER_REGISTRATION, and 62 / 10 = 6 gives
        /// OPERATIONS_AFTER_REPAIR_OR_MAINTENANCE.
        /// </summary>
        public enum TransactionTypeEnum
        {
            [Description("buySaleFirm")]
            BUY_SALE_FRIM = 1,

            [Description("returningOfGoodsAfterRegistration")]
            RETURNING_OF_GOODS_AFTER_REGISTRATION = 2,

            [Description("freeArrivalsShipments")]
            FREE_ARRIVALS_SHIPMENTS = 3,

            [Description("operationsWithAViewToProcessing")]
            OPERATIONS_WITH_A_VIEW_TO_PROCESSING = 4,

            [Description("operationsFollowingProcessing")]
            OPERATIONS_FOLLOWING_PROCESSING = 5,

            [Description("operationsAfterRepairOrMaintenance")]
            OPERATIONS_AFTER_REPAIR_OR_MAINTENANCE = 6,

            [Description("operationsUnderJointDefenseProjects")]
            OPERATIONS_UNDER_JOINT_DEFENSE_PROJECTS = 7,

            [Description("supplyOfBuildingMaterialsAndEquipment")]
            SUPPLY_OF_BUILDING_MATERIALS_AND_EQUIPMENT = 8,

            [Description("otherTransactionsNotRecordedElsewhere")]
            OTHER_TRANSACTIONS_NOT_RECORDED_ELSE_WHERE = 9,
        }
    }
}
