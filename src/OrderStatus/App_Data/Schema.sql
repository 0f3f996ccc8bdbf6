-- PostgreSQL schema of the service's database; start.sh loads it, and loading it again does no harm.
CREATE TABLE IF NOT EXISTS "tbl_Customer" (
    "id" serial PRIMARY KEY,
    "Email" text,
    "Password" text,
    "CompanyName" text,
    "Phone" text,
    "CustomerNumber" text,
    "CustomerName" text,
    "DateCreated" timestamp NOT NULL DEFAULT now()
);

-- Passwords are kept as bcrypt hashes (pgcrypto's crypt with gen_salt('bf', 10)); this hashes any kept in plain text.
CREATE EXTENSION IF NOT EXISTS pgcrypto;
UPDATE "tbl_Customer" SET "Password" = crypt("Password", gen_salt('bf', 10)) WHERE "Password" NOT LIKE '$2_$%';

CREATE TABLE IF NOT EXISTS "tbl_zLogs" (
    "id" serial PRIMARY KEY,
    "Web_Service" text,
    "Logs" text,
    "Parameters" text,
    "CustomerEmail" text,
    "IP_Source" text,
    "Date_Created" timestamp NOT NULL
);

CREATE TABLE IF NOT EXISTS "tbl_Promostandard" (
    "ID" serial PRIMARY KEY,
    "YEAR" integer,
    "DatabaseName" text,
    "ServerName" text,
    "isdefault" smallint,
    "facility" text
);

CREATE TABLE IF NOT EXISTS "tbl_OrderStatus" (
    "PurchaseOrderNumber" text,
    "FactoryOrderNumber" text,
    "StatusID" integer,
    "StatusName" text,
    "ExpectedShipDate" timestamp,
    "ExpectedDeliveryDate" timestamp,
    "AdditionalExplanation" text,
    "ResponseRequired" boolean,
    "ValidTimestamp" timestamp,
    "CustomerNumber" text
);

-- The caller's orders by queryType: 1 purchase order number, 2 sales (factory) order number,
-- 3 updated at or after statusTimeStamp, 4 all open orders (not 80 Complete or 99 Cancelled).
CREATE OR REPLACE FUNCTION "usp_OrderStatus"("referenceNum" text, "queryType" integer, "statusTimeStamp" timestamp, "custNo" text)
RETURNS TABLE ("PurchaseOrderNumber" text, "FactoryOrderNumber" text, "StatusID" integer, "StatusName" text,
    "ExpectedShipDate" timestamp, "ExpectedDeliveryDate" timestamp, "AdditionalExplanation" text,
    "ResponseRequired" boolean, "ValidTimestamp" timestamp)
AS $$
    SELECT o."PurchaseOrderNumber", o."FactoryOrderNumber", o."StatusID", o."StatusName", o."ExpectedShipDate",
        o."ExpectedDeliveryDate", o."AdditionalExplanation", o."ResponseRequired", o."ValidTimestamp"
    FROM "tbl_OrderStatus" o
    WHERE o."CustomerNumber" = "custNo"
        AND CASE "queryType"
            WHEN 1 THEN o."PurchaseOrderNumber" = "referenceNum"
            WHEN 2 THEN o."FactoryOrderNumber" = "referenceNum"
            WHEN 3 THEN o."ValidTimestamp" >= "statusTimeStamp"
            WHEN 4 THEN o."StatusID" NOT IN (80, 99)
            ELSE false
        END
$$ LANGUAGE sql STABLE;
